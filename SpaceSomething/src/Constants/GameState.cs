/*
 * Names milestones of story progress, from before the start to the mothership reveal.
 */
namespace SpaceSomething.Constants;

public enum GameState
{
    None = 0,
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
