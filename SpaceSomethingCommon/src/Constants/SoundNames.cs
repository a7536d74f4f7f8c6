/*
 * Sound effect names as string constants for laser and gun shots and a small explosion.
 */
namespace SpaceSomething.Common.Constants
{
    public sealed class SoundNames
    {
        public const string LaserShot = "LaserShot";
        public const string GunShot = "GunShot";
        public const string SmallExplosion = "SmallExplosion";
    }
}
