/*
 * Saved state of one cannon: its type, cost, power, mount offset, speed, barrel count and charge
 * status. CannonType has a private setter, so outside code can only read it.
 */
using SpaceSomething.Common.Constants;

namespace SpaceSomething.Common.Data
{
    public class CannonSaveData
    {
        public CannonTypes CannonType { get; private set; }
        public int Cost { get; set; }
        public int Power { get; set; }
        public int OffsetX { get; set; }
        public int OffsetY { get; set; }
        public int Speed { get; set; }
        public int Barrels { get; set; }
        public int ChargeTime { get; set; }
        public bool IsCharging { get; set; }
        public bool IsFullyCharged { get; set; }
    }
}
