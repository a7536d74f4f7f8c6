using Microsoft.Xna.Framework;

namespace SpaceSomething;

/// <summary>
/// A crystal from a rock. It starts at a random place along the top, and a received crystal
/// joins the player's collected crystals.
/// </summary>
public class CrystalItem : Item
{
    private readonly CrystalTypes crystalType;

    public CrystalItem(CrystalTypes crystalType)
        : base(new Point(GlobalObjects.Rand.Next(0, 480), -20), "Crystal")
    {
        this.crystalType = crystalType;
    }

    protected override Color Tint => crystalType switch
    {
        CrystalTypes.Red => Color.Red,
        CrystalTypes.Pink => Color.HotPink,
        CrystalTypes.Orange => Color.Orange,
        _ => Color.LimeGreen
    };

    protected override void Apply(Ship ship) => GlobalObjects.CollectedCrystals.Add((int)crystalType);
}
