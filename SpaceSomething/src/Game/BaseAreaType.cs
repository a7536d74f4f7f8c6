/*
 * Selectable areas of the base screen, plus None for no area.
 */
namespace SpaceSomething.Game {
    public enum BaseAreaType {
        None,
        ViewMission,
        SaveGame,
        StartMission,
        ExitGame
    }
}
