using Microsoft.Xna.Framework;

namespace SpaceSomething;

/// <summary>
/// Gives the ship life, up to its MaxLife.
/// </summary>
public class LifeItem : Item
{
    private readonly int amount;

    public LifeItem(Point position, int amount)
        : base(position, "Life")
    {
        this.amount = amount;
    }

    protected override void Apply(Ship ship) => ship.Life = Math.Min(ship.MaxLife, ship.Life + amount);
}
