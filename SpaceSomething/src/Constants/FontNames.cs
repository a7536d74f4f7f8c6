/*
 * String keys for the HUD and menu fonts; each value equals its constant's name.
 */
namespace SpaceSomething.Constants
{
	public sealed class FontNames
	{
		public const string HUDFont = "HUDFont";
		public const string MenuFont = "MenuFont";
		public const string SmallMenuFont = "SmallMenuFont";
	}
}
