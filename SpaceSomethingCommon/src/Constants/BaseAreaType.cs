namespace SpaceSomething.Common.Constants
{
    /// <summary>
    /// Areas in the base screen; None is the value when no action is picked.
    /// </summary>
    public enum BaseAreaType
    {
        None,

        /// <summary>
        /// Will transition into the Mission View control.
        /// </summary>
        ViewMission,

        /// <summary>
        /// Will transition into the Save Game View control.
        /// </summary>
        SaveGame,

        /// <summary>
        /// Will start the selected mission/level.
        /// </summary>
        StartMission,

        /// <summary>
        /// Will exit the game
        /// </summary>
        ExitGame
    }
}
