/*
 * Members for objects that take part in rectangle collision checks, reporting a Direction.
 */
using Microsoft.Xna.Framework;

using Sixx.Common.Constants;

namespace SpaceSomething.Interfaces;

public interface ICollideable
{
    Vector2 Position { get; set; }
    int Width { get; }
    int Height { get; }

    Rectangle HitBox { get; }

    Direction IntersectsWith(ICollideable other);
}
