/*
 * Exposes an object's projectiles, plus whether the player owns it.
 */
using System.Collections.Generic;

namespace SpaceSomething.Interfaces;

public interface IShooter
{
    IList<Projectile> Projectiles { get; }

    bool IsPlayer { get; }
}
