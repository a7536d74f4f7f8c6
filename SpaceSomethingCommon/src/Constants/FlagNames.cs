/*
 * String keys for named game flags, kept as constants so every lookup uses the same spelling; the
 * class holds only constants, and each value equals its field name.
 */
namespace SpaceSomething.Common.Constants
{
    public sealed class FlagNames
    {
        public const string PlayerActivatedShield = "PlayerActivatedShield";
        public const string PlayerHasLastShip = "PlayerHasLastShip";
        public const string PlayerTookDamage = "PlayerTookDamage";
        public const string PlayerUsedShield = "PlayerUsedShield";
        public const string ShowControlsPopup = "ShowControlsPopup";
        public const string ShowShieldControlsPopup = "ShowShieldControlsPopup";
        public const string ZoneViewSpawnsItems = "ZoneViewSpawnsItems";
    }
}
