/*
 * Starts a combat zone whose enemy counts come either from a fixed per-type list or from a random
 * spread of the same total. The zone always uses the first ship in the hangar. It has two outcome
 * callbacks, which lead to different next parts.
 */
#region

using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using Sixx.Framework.GDK.Architecture;
using Sixx.Framework.GDK.Data;
using SpaceSomething.Views;

#endregion

namespace SpaceSomething.Game.GameParts;

public class ZonePart : GamePart
{
    public override GamePartType Type => GamePartType.ZonePart;

    public bool IsEnemySelectionRandom { get; set; }

    /// <summary>
    /// When the selection is not random, at least eight entries are needed. They are read in the
    /// order Rock, Drone, Lurker, Seeker, Knight, Hydra, Shooter, Dragon.
    /// </summary>
    public int[] Enemies { get; set; }

    public int NextPartIdForFailure { get; set; }

    public int MaximumEnemiesOnScreen { get; set; }
    
    public override string ToJson()
    {
        return JsonSerializer.Serialize(this, new JsonSerializerOptions {WriteIndented = true});
    }

    public override View GetViewForGamePart(IStorageDevice storage)
    {
        Dictionary<Ship.ShipType, int> enemyAmounts;
        if (IsEnemySelectionRandom)
        {
            // All eight types start at zero, so incrementing any of them finds an existing key.
            enemyAmounts = new Dictionary<Ship.ShipType, int> { 
                { Ship.ShipType.Lurker, 0 }, { Ship.ShipType.Seeker, 0 }, { Ship.ShipType.Knight, 0 }, 
                { Ship.ShipType.Hydra, 0 }, { Ship.ShipType.Shooter, 0 }, { Ship.ShipType.Dragon, 0 }, 
                { Ship.ShipType.Rock, 0 }, { Ship.ShipType.Drone, 0 } };
            
            // Only the total is used here. For example, [2,0,1,0,0,0,0,0] gives three enemies, and
            // each one gets an independently drawn type.
            var totalEnemies = Enemies.Sum();
            for (int i = 0; i < totalEnemies; i++)
            {
                // Next(1, 7) excludes the upper bound, so it yields 1 to 6 before the cast.
                var randomEnemyType = (Ship.ShipType)MissionManager.Random.Next(1, 7);
                enemyAmounts[randomEnemyType]++;
            }
        }
        else
        {
            // The same example without random selection gives two Rock, one Lurker and zero of
            // every other type.
            enemyAmounts = new Dictionary<Ship.ShipType, int>
            {
                { Ship.ShipType.Rock, Enemies[0] },
                { Ship.ShipType.Drone, Enemies[1] },
                { Ship.ShipType.Lurker, Enemies[2] },
                { Ship.ShipType.Seeker, Enemies[3] },
                { Ship.ShipType.Knight, Enemies[4] },
                { Ship.ShipType.Hydra, Enemies[5] },
                { Ship.ShipType.Shooter, Enemies[6] },
                { Ship.ShipType.Dragon, Enemies[7] }
            };
        }
        
        // The first callback continues at NextGamePartId and the second at NextPartIdForFailure.
        // Each one adds the next view before deactivating the zone.
        return new ZoneView(GlobalObjects.Hanger[0], enemyAmounts, 
        0, false, MaximumEnemiesOnScreen, zoneView =>
        {
            zoneView.Game.ActiveViews.Add(MissionManager.GetGamePartForId(NextGamePartId, storage).GetViewForGamePart(storage));
            zoneView.Deactivate();
        }, zoneView =>
        {
            zoneView.Game.ActiveViews.Add(MissionManager.GetGamePartForId(NextPartIdForFailure, storage).GetViewForGamePart(storage));
            zoneView.Deactivate();
        });
    }
}
