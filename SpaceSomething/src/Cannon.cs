using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Sixx.Framework.GDK.Extensions;

namespace SpaceSomething;

/// <summary>
/// A cannon in a ship's slot. A laser shot costs Cost energy, a gun shot one of the ship's
/// bullets; each barrel fires its own projectile, and a None cannon never fires.
/// </summary>
public class Cannon
{
    public Cannon(Ship ship, Ship.CannonType type, int cost, int power, int speed)
        : this(ship, type, cost, power, speed, Vector2.Zero)
    {
    }

    public Cannon(Ship ship, Ship.CannonType type, int cost, int power, int speed, Vector2 offset)
    {
        AttachedTo = ship;
        CannonType = type;
        Cost = cost;
        Power = power;
        Speed = speed;
        Offset = offset;
        Barrels = 1;
    }

    /// <summary>
    /// A new cannon that never fires, on no ship yet.
    /// </summary>
    public static Cannon Empty => new(null, Ship.CannonType.None, 0, 0, 0);

    public Ship AttachedTo { get; set; }

    /// <summary>
    /// Where the cannon sits, from the ship's top left corner.
    /// </summary>
    public Vector2 Offset { get; set; }

    public Ship.CannonType CannonType { get; set; }
    public int Cost { get; set; }
    public int Power { get; set; }
    public int Speed { get; set; }
    public int Barrels { get; set; }

    public Cannon WithShip(Ship ship)
    {
        AttachedTo = ship;
        return this;
    }

    public void Draw(SpriteBatch spriteBatch)
    {
        if (CannonType == Ship.CannonType.None || AttachedTo == null)
        {
            return;
        }

        var position = AttachedTo.Position.Add(Offset).ToPoint();
        spriteBatch.Draw(GlobalObjects.MiscTextures["Dot"], new Rectangle(position.X, position.Y, 4, 6), CannonType == Ship.CannonType.Laser ? Color.OrangeRed : Color.Silver);
    }
}
