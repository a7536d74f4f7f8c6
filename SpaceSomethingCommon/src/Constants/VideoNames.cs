/*
 * Video asset names as string constants; only one entry exists.
 */
namespace SpaceSomething.Common.Constants
{
    public sealed class VideoNames
    {
        public const string TestVideo = "TestVideo";
    }
}
