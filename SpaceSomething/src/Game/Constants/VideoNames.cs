/*
 * Name constants for video assets; only one is defined here.
 */
namespace SpaceSomething.Game.Constants {
    public sealed class VideoNames
    {
        public const string TestVideo = "TestVideo";
    }
}
