/*
 * Flat copy of a Ship's type and numeric stats, one per owned ship; SpaceSomethingGameSaveData's
 * constructor builds these from Ship objects into its Hanger list.
 */
using SpaceSomething.Common.Constants;
using SpaceSomething.Common.Entities;

namespace SpaceSomething.Common.Data
{
    public class ShipSaveData
    {
        public ShipTypes ShipType { get; set; }
        public int MoveSpeed { get; set; }
        public int MaxLife { get; set; }
        public int Life { get; set; }
        public int MaxEnergy { get; set; }
        public int Energy { get; set; }
        public int EnergyRechargeRate { get; set; }
        public int EnergyRechargeFrequency { get; set; }
        public int Bullets { get; set; } 
    }
}
