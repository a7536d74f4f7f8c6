/*
 * A falling pickup that adds its fixed amount to the shared Points total, whichever ship receives
 * it.
 */
using Microsoft.Xna.Framework;

namespace SpaceSomething;

/// <summary>
/// Gives the player points.
/// </summary>
public class PointItem : Item
{
    private readonly int amount;

    public PointItem(Point position, int amount)
        : base(position, "Points")
    {
        this.amount = amount;
    }

    protected override void Apply(Ship ship) => GlobalObjects.Points += amount;
}
