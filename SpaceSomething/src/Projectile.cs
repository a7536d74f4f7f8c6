using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Sixx.Common.Constants;
using Sixx.Framework.GDK.Extensions;
using SpaceSomething.Interfaces;

namespace SpaceSomething;

/// <summary>
/// A shot from a cannon. The player's shots travel up, all others down; a shot leaves its
/// shooter's list once it hits or leaves the screen.
/// </summary>
public class Projectile
{
    private const int Width = 3;
    private const int Height = 8;

    public Projectile(Ship ship, Cannon cannon, int barrel)
    {
        ShotFrom = ship;
        CannonType = cannon.CannonType;
        Power = cannon.Power;
        Speed = cannon.Speed;
        Travel = ship.IsPlayer ? Direction.Up : Direction.Down;
        Position = ship.Position.Add(cannon.Offset) + new Vector2((barrel * 2 - (cannon.Barrels - 1)) * 3, 0);
    }

    public IShooter ShotFrom { get; set; }
    public Ship.CannonType CannonType { get; }
    public int Power { get; set; }
    public int Speed { get; set; }
    public Vector2 Position { get; set; }
    private Direction Travel { get; }
    private Rectangle Bounds => new((int)Position.X, (int)Position.Y, Width, Height);

    public void Tick()
    {
        Position += new Vector2(0, Travel == Direction.Up ? -Speed : Speed);
        if (Position.Y < -Height || Position.Y > 500)
        {
            ShotFrom.Projectiles.Remove(this);
        }
    }

    /// <summary>
    /// Whether the shot meets the target when it moves the distance in the direction.
    /// </summary>
    public Direction WillIntersectWith(ICollideable target, Direction direction, int distance)
    {
        var path = Bounds;
        if (direction.HasFlag(Direction.Up))
        {
            path.Y -= distance;
        }

        if (direction.HasFlag(Direction.Left))
        {
            path.X -= distance;
        }

        if ((direction & (Direction.Up | Direction.Down)) != 0)
        {
            path.Height += distance;
        }

        if ((direction & (Direction.Left | Direction.Right)) != 0)
        {
            path.Width += distance;
        }

        return Ship.Touching(target.HitBox, path);
    }

    /// <summary>
    /// Takes the shot's Power from the ship's energy while it shields, else from its life; the
    /// shot is gone after it.
    /// </summary>
    public void Hit(Ship ship)
    {
        if (!ShotFrom.Projectiles.Remove(this))
        {
            return;
        }

        if (ship.IsShielding)
        {
            ship.Energy = Math.Max(0, ship.Energy - Power);
        }
        else
        {
            ship.Life -= Power;
        }
    }

    public void Draw(SpriteBatch spriteBatch)
    {
        spriteBatch.Draw(GlobalObjects.MiscTextures["Dot"], Bounds, CannonType == Ship.CannonType.Laser ? Color.Red : Color.Yellow);
    }
}
