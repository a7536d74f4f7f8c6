/*
 * Font asset names as string constants, each value equal to its field name.
 */
namespace SpaceSomething.Common.Constants
{
    public sealed class FontNames
    {
        public const string HUDFont = "HUDFont";
        public const string MenuFont = "MenuFont";
        public const string SmallMenuFont = "SmallMenuFont";
    }
}
