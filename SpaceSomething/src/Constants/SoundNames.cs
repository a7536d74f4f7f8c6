/*
 * String keys for the laser, gun and explosion sound effects, each valued as named.
 */
namespace SpaceSomething.Constants
{
	public sealed class SoundNames
	{
		public const string LaserShot = "LaserShot";
		public const string GunShot = "GunShot";
		public const string SmallExplosion = "SmallExplosion";
	}
}
