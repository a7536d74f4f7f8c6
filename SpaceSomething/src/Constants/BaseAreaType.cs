/*
 * Identifies the kinds of area within the player's base.
 */
namespace SpaceSomething.Constants;

public enum BaseAreaType
{
    None = 0,
    ViewMission = 1,
    SaveGame = 2,
    StartMission = 3,
    ExitGame = 4
}
