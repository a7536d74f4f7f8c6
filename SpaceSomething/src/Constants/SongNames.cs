/*
 * String keys for the intro, background and level-complete songs; each value equals its constant's
 * name.
 */
namespace SpaceSomething.Constants
{
	public sealed class SongNames
	{
		public const string Intro1 = "Intro1";
		public const string Intro2 = "Intro2";
		public const string NewIntro = "NewIntro";
		public const string Background = "Background";
		public const string LevelComplete = "LevelComplete";
	}
}
