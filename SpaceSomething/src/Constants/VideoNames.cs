/*
 * Video key; GetOpeningCinematic passes TestVideo to GetCutscene, which indexes
 * GlobalObjects.Videos with it.
 */
namespace SpaceSomething.Constants
{
	public sealed class VideoNames
	{
		public const string TestVideo = "TestVideo";
	}
}
