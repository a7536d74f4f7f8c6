/*
 * Milestones the player's progress can reach, from before the start to the mothership reveal.
 */
namespace SpaceSomething {
    public enum GameState {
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
