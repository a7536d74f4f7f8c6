/*
 * Turns the player's ships and game progress into one save record and turns that record back into
 * ships. CreateSaveData copies each ship's stats and, checking slots Left, Middle, Right, every
 * cannon that is present; ExtractShipsFromSaveData builds a fresh ship per saved type, writes the
 * stats back and re-adds each cannon. Both directions find a slot's cannon through CannonIn, so a
 * cannon saved from one slot is restored to the same slot.
 */
using Sixx.Framework.GDK.Data;
using SpaceSomething.Common.Data;

namespace SpaceSomething;

/// <summary>
/// What a save slot keeps: the player's ships as their types, stats and cannons, with the
/// points, the progress and the settings.
/// </summary>
public class SpaceSomethingGameSaveData : GameSaveData
{
    /// <summary>
    /// A saved cannon with its slot and the game's cannon type.
    /// </summary>
    public class CannonData : CannonSaveData
    {
        public Ship.CannonSlot Slot { get; set; }
        public Ship.CannonType Type { get; set; }
    }

    /// <summary>
    /// A saved ship's stats with the game's ship type and its cannons.
    /// </summary>
    public class ShipData : ShipSaveData
    {
        public Ship.ShipType Type { get; set; }
        public Ship.CannonSlot CannonPositions { get; set; }
        public List<CannonData> Cannons { get; set; } = new();
    }

    public List<ShipData> Hanger { get; set; } = new();
    public int Points { get; set; }
    public int Level { get; set; }
    public GameState GameState { get; set; }
    public SpaceSomethingSettings GameSettings { get; set; }
    public List<int> CollectedCrystals { get; set; }
    public List<int> LevelShipCounts { get; set; }

    /// <summary>
    /// Fixed checking order for cannon slots, so saved cannons are always listed Left, Middle,
    /// Right.
    /// </summary>
    private static readonly Ship.CannonSlot[] Slots = { Ship.CannonSlot.Left, Ship.CannonSlot.Middle, Ship.CannonSlot.Right };

    /// <summary>
    /// Any slot value other than Left or Middle falls to RightCannon, including None or a combined
    /// value.
    /// </summary>
    private static Cannon CannonIn(Ship ship, Ship.CannonSlot slot) => slot switch
    {
        Ship.CannonSlot.Left => ship.LeftCannon,
        Ship.CannonSlot.Middle => ship.MiddleCannon,
        _ => ship.RightCannon
    };

    /// <summary>
    /// A slot whose cannon is null is left out, so a ship holding only a middle cannon saves a
    /// single CannonData entry with Slot Middle.
    /// </summary>
    public static SpaceSomethingGameSaveData CreateSaveData(List<Ship> ships, SpaceSomethingSettings settings, int points, int slot, GameState gameState, List<int> collectedCrystals, List<int> levelShipCounts)
    {
        return new SpaceSomethingGameSaveData
        {
            Slot = slot,
            Points = points,
            GameState = gameState,
            GameSettings = settings,
            CollectedCrystals = collectedCrystals,
            LevelShipCounts = levelShipCounts,
            Hanger = ships.Select(ship => new ShipData
            {
                Type = ship.Type,
                MoveSpeed = ship.MoveSpeed,
                MaxLife = ship.MaxLife,
                Life = ship.Life,
                MaxEnergy = ship.MaxEnergy,
                Energy = ship.Energy,
                EnergyRechargeRate = ship.EnergyRechargeRate,
                EnergyRechargeFrequency = ship.EnergyRechargeFrequency,
                Bullets = ship.Bullets,
                CannonPositions = ship.CannonPositions,
                Cannons = Slots.Select(cannonSlot => (Slot: cannonSlot, Cannon: CannonIn(ship, cannonSlot))).Where(entry => entry.Cannon != null).Select(entry => new CannonData
                {
                    Slot = entry.Slot,
                    Type = entry.Cannon.CannonType,
                    Cost = entry.Cannon.Cost,
                    Power = entry.Cannon.Power,
                    Speed = entry.Cannon.Speed,
                    Barrels = entry.Cannon.Barrels
                }).ToList()
            }).ToList()
        };
    }

    /// <summary>
    /// Player ships of the saved types, with the saved stats and cannons.
    /// </summary>
    public static List<Ship> ExtractShipsFromSaveData(SpaceSomethingGameSaveData saveData)
    {
        // A saved type with no case below, such as None, loads as an EmptyShip; its AddCannon does
        // nothing, so none of its saved cannons come back.
        return saveData.Hanger.Select(data =>
        {
            Ship ship = data.Type switch
            {
                Ship.ShipType.Lurker => new LurkerShip(0, 0, true),
                Ship.ShipType.Seeker => new SeekerShip(0, 0, true),
                Ship.ShipType.Knight => new KnightShip(0, 0, true),
                Ship.ShipType.Hydra => new HydraShip(0, 0, true),
                Ship.ShipType.Shooter => new ShooterShip(0, 0, true),
                Ship.ShipType.Dragon => new DragonShip(0, 0, true),
                Ship.ShipType.Rock => new RockShip(0, 0, true),
                Ship.ShipType.Drone => new DroneShip(0, 0, true),
                _ => new EmptyShip()
            };
            // The saved stats are written after construction, so they replace whatever defaults
            // the ship's constructor set.
            ship.MoveSpeed = data.MoveSpeed;
            ship.MaxLife = data.MaxLife;
            ship.Life = data.Life;
            ship.MaxEnergy = data.MaxEnergy;
            ship.Energy = data.Energy;
            ship.EnergyRechargeRate = data.EnergyRechargeRate;
            ship.EnergyRechargeFrequency = data.EnergyRechargeFrequency;
            ship.Bullets = data.Bullets;
            foreach (var saved in data.Cannons)
            {
                // AddCannon creates the slot's cannon first; the lookup then overwrites that
                // cannon's own stats with the saved Cost, Power, Speed and Barrels. If the slot is
                // still empty afterwards, the null check skips it.
                ship.AddCannon(saved.Type, saved.Slot);
                var cannon = CannonIn(ship, saved.Slot);
                if (cannon != null)
                {
                    cannon.Cost = saved.Cost;
                    cannon.Power = saved.Power;
                    cannon.Speed = saved.Speed;
                    cannon.Barrels = saved.Barrels;
                }
            }

            // Assigned last, so the ship ends with the saved value whatever the AddCannon calls
            // above did to CannonPositions.
            ship.CannonPositions = data.CannonPositions;
            return ship;
        }).ToList();
    }
}
