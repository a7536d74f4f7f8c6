/*
 * Names of the base and mission screen background textures, used as lookup keys.
 */
namespace SpaceSomething.Game.Constants {
    public sealed class GUIImageNames {
        public const string BaseViewBackground = "BaseViewBackground";
        public const string MissionViewBackground = "MissionViewBackground";
    }
}
