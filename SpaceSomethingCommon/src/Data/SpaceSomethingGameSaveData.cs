/*
 * Holds one game save in flat form: the constructor turns the Ship objects given in Options into
 * ShipSaveData entries in Hanger and copies the slot, settings, game state and crystal list. The
 * parameterless constructor builds from Defaults.ToOptions, giving slot 0, no ships, state None
 * and a fresh empty crystal list. ExtractShipsFromSaveData goes the other way, turning each Hanger
 * entry back into a Ship through ExtractShipFromShipData and leaving out null results.
 */
using System;
using System.Collections.Generic;
using Bradario.Framework.GDK.Data;
using SpaceSomething.Common.Constants;
using SpaceSomething.Common.Entities;
using GDKGameSettings = Bradario.Framework.GDK.Data.GameSettings;
namespace SpaceSomething.Common.Data
{
    public class SpaceSomethingGameSaveData : Bradario.Framework.GDK.Data.GameSaveData
    {
        private sealed class ErrorMessages
        {
            public const string SaveWithoutSlot = "Cannot save game if save data is not assigned a slot.";
        }

        /// <summary>
        /// Values used by the parameterless constructor; ToOptions turns them into an Options
        /// object.
        /// </summary>
        private sealed class Defaults
        {
            public const int Slot = 0;
            /// <summary>
            /// Each default-built save gets its own copy of CollectedCrystals, so no two saves share
            /// one list.
            /// </summary>
            public static readonly List<Ship> PlayerShips = new List<Ship>();
            public static readonly GDKGameSettings GameSettings = GDKGameSettings.Empty as GDKGameSettings;
            public static readonly GameState GameState = GameState.None;
            public static readonly List<int> CollectedCrystals = new List<int>();
            
            /// <summary>
            /// PlayerShips and GameSettings are passed as shared references, but the constructor
            /// only reads PlayerShips to fill Hanger, so the static list is never stored inside a
            /// save.
            /// </summary>
            public static SpaceSomethingGameSaveData.Options ToOptions()
            {
                return new Options()
                {
                    Slot = Slot,
                    PlayerShips = PlayerShips,
                    GameSettings = GameSettings,
                    GameState = GameState,
                    CollectedCrystals = new List<int>(CollectedCrystals)
                };
            }
        }

        /// <summary>
        /// Inputs for building a save; PlayerShips must not be null, because the constructor
        /// enumerates it with foreach.
        /// </summary>
        public class Options
        {
            public int Slot { get; set; }
            public List<Ship> PlayerShips { get; set; }
            public GDKGameSettings GameSettings { get; set; }
            public GameState GameState { get; set; }
            public List<int> CollectedCrystals { get; set; }
        }

        public SpaceSomethingGameSaveData()
            : this(Defaults.ToOptions())
        { }

        /// <summary>
        /// Slot is stored on the base type; each Ship becomes a new ShipSaveData holding its type,
        /// speed, life, energy and bullet values, so later changes to a Ship do not reach the save.
        /// </summary>
        public SpaceSomethingGameSaveData(Options options)
        {
            this.Slot = options.Slot;
            this.Hanger = new List<ShipSaveData>();
            foreach (Ship ship in options.PlayerShips)
            {
                this.Hanger.Add(new ShipSaveData()
                {
                    ShipType = ship.Type,
                    MoveSpeed = ship.MoveSpeed,
                    MaxLife = ship.MaxLife,
                    Life = ship.Life,
                    MaxEnergy = ship.MaxEnergy,
                    Energy = ship.Energy,
                    EnergyRechargeRate = ship.EnergyRechargeRate,
                    EnergyRechargeFrequency = ship.EnergyRechargeFrequency,
                    Bullets = ship.Bullets
                });
            }
            this.GameSettings = options.GameSettings;
            this.GameState = options.GameState;
            // The crystal list is kept by reference, so changes made through the Options list also
            // show up in this save.
            this.CollectedCrystals = options.CollectedCrystals;
        }

        public Bradario.Framework.GDK.Data.GameSettings GameSettings { get; set; }

        public GameState GameState { get; set; }

        public List<int> CollectedCrystals { get; set; }

        /// <summary>
        /// The list of ships owned by the player
        /// </summary>
        public List<ShipSaveData> Hanger { get; set; }


        private static Ship ExtractShipFromShipData(ShipSaveData savedShipData)
        {
            return null;
        }

        /// <summary>
        /// Returns a new list on every call; an empty save gives an empty list, and entries that
        /// convert to null are left out.
        /// </summary>
        public static List<Ship> ExtractShipsFromSaveData(SpaceSomethingGameSaveData saveData)
        {
            List<Ship> playerShips = new List<Ship>();

            if (saveData.IsEmpty == false)
            {
                foreach (ShipSaveData savedShipData in saveData.Hanger)
                {
                    Ship newShip = ExtractShipFromShipData(savedShipData);
                    if (newShip != null)
                    {
                        playerShips.Add(newShip);
                    }
                }
            }

            return playerShips;
        }
    }
}
