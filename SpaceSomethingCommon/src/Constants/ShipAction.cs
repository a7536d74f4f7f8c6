/*
 * Actions a ship can take; Ship.GetNextAction picks only the four moves, and Ship.TakeAction
 * changes position only for those.
 */
namespace SpaceSomething.Common.Constants
{
    // used by AI
    public enum ShipAction
    {
        None,
        MoveLeft,
        MoveRight,
        MoveUp,
        MoveDown,
        MoveToPlayer,
        ShootLeftCannon,
        ShootMiddleCannon,
        ShootRightCannon,
        PerformPowerShot,
        ActivateShield,
        DeactivateShield
    }
}
