/*
 * String keys into GlobalObjects.GUIImages; each value equals its constant's name.
 */
namespace SpaceSomething.Constants
{
	public sealed class GUIImageNames
	{
		public const string BaseViewBackground = "BaseViewBackground";
		public const string MissionViewBackground = "MissionViewBackground";
	}
}
