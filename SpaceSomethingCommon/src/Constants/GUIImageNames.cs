/*
 * Background image asset names for the base and mission views, as string constants.
 */
namespace SpaceSomething.Common.Constants
{
    public sealed class GUIImageNames
    {
        public const string BaseViewBackground = "BaseViewBackground";

        public const string MissionViewBackground = "MissionViewBackground";
    }
}
