/*
 * Story progress markers from BeforeStart to MothershipRevealed; None is 0 and is the state a
 * default-built save starts with.
 */
namespace SpaceSomething.Common.Constants
{
    public enum GameState
    {
        None,
        BeforeStart,
        CompletedFirstMission,
        CompletedSecondMission,
        CompletedThirdMission,
        EncounteredAliens,
        ScannedAnAlien,
        CollectedFirstBlueprint,
        BuiltFirstShip,
        MothershipRevealed
    }
}
