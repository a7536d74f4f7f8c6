/*
 * Music track names as string constants, each value matching its field name, for the intro,
 * background and level-complete tracks.
 */
namespace SpaceSomething.Common.Constants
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
