using Microsoft.Xna.Framework;

namespace SpaceSomething;

/// <summary>
/// Gives the ship bullets for its gun cannons.
/// </summary>
public class BulletItem : Item
{
    private readonly int amount;

    public BulletItem(Point position, int amount)
        : base(position, "Bullets")
    {
        this.amount = amount;
    }

    protected override void Apply(Ship ship) => ship.Bullets += amount;
}
