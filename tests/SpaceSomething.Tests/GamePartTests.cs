/*
 * Checks game parts, the steps stored as JSON that chain into a game when NEW GAME WITH GAME PARTS
 * is chosen: videos, flags, conditions, actions, mission texts, base screens and zones. Parts are
 * written as files under GameParts in a temp storage folder, and a new game starts at part 0. Each
 * part names the next by id; a next id of -1 ends at the start menu. Further tests cover the
 * menu's generate, load and fix-and-deploy commands, and the refresh after a part file changes.
 */
using System.Reflection;
using Sixx.Framework.GDK.Constants;
using Sixx.Framework.GDK.Controls.Views;
using SpaceSomething.Game;
using SpaceSomething.Game.GameParts;
using SpaceSomething.Views;
using Xunit;
using BaseView = SpaceSomething.Views.BaseView;
using MissionView = SpaceSomething.Views.MissionView;

namespace SpaceSomething.Tests;

public class GamePartTests
{
    /// <summary>
    /// Each part goes in its own file named "{ID}-{Name}.json" under GameParts, holding the text
    /// ToJson gives.
    /// </summary>
    private static string FolderWithParts(params GamePart[] parts)
    {
        var folder = Directory.CreateTempSubdirectory("spacesomething-").FullName;
        Directory.CreateDirectory(Path.Combine(folder, "GameParts"));
        foreach (var part in parts)
        {
            File.WriteAllText(Path.Combine(folder, "GameParts", $"{part.ID}-{part.Name}.json"), part.ToJson());
        }

        return folder;
    }

    /// <summary>
    /// A mission text part whose Name is its own text, with fixed background and character names;
    /// next is the part that follows once the text is read.
    /// </summary>
    private static MissionPart Text(int id, string text, int next) => new()
    {
        ID = id,
        Name = text,
        BackgroundName = "MissionViewBackground",
        CharacterName = "images\\MissionViewCharacter",
        Text = text,
        NextGamePartId = next
    };

    /// <summary>
    /// Occupants is a non-public ZoneView property, read by reflection to get the enemy count for
    /// each ship type.
    /// </summary>
    private static Dictionary<Ship.ShipType, int> Occupants(ZoneView zone) =>
        (Dictionary<Ship.ShipType, int>)typeof(ZoneView).GetProperty("Occupants", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(zone);

    [Fact]
    public void NewGameWithGamePartsSaysSoWhenStorageHoldsNone()
    {
        using var game = TestGame.Started();
        game.Choose("NEW GAME WITH GAME PARTS");

        // With no part files, the new-game choice shows a MissionView saying so.
        Assert.Equal("No GameParts exist!", Assert.IsType<MissionView>(game.Front).Text);
    }

    [Fact]
    public void VideoFlagConditionAndActionPartsRunInTheirChain()
    {
        // Chain: 0 plays a video, 1 sets Mood to Happy, 2 tests Mood = "HAPPY" and passes even
        // though the case differs, 3 tests Mood != "happy" and fails, so it goes to its failure
        // id, the string "4". Then 4 heals, 5 shows "Healed" and 6 restarts. Part 9 is reached
        // only if either condition takes its other branch.
        var folder = FolderWithParts(
            new VideoPart { ID = 0, Name = "Video", VideoName = "TestVideo", NextGamePartId = 1 },
            new SetFlagPart { ID = 1, Name = "Flag", FlagName = "Mood", FlagValue = "Happy", NextGamePartId = 2 },
            new StringFlagConditionPart { ID = 2, Name = "IsHappy", FlagName = "Mood", ConditionString = "=", ValueToTest = "HAPPY", NextGamePartId = 3, FailureGamePartId = "9" },
            new StringFlagConditionPart { ID = 3, Name = "IsNotHappy", FlagName = "Mood", ConditionString = "!=", ValueToTest = "happy", NextGamePartId = 9, FailureGamePartId = "4" },
            new GameActionPart { ID = 4, Name = "Heal", ActionType = GameActionPart.GameActionTypes.HealShip, NextGamePartId = 5 },
            Text(5, "Healed", 6),
            new GameActionPart { ID = 6, Name = "Restart", ActionType = GameActionPart.GameActionTypes.RestartGame },
            Text(9, "Wrong turn", -1));
        using var game = TestGame.Started(folder);

        game.Choose("NEW GAME WITH GAME PARTS");
        Assert.IsType<VideoView>(game.Front);
        // Life is lowered while the video plays, so the heal part has something to restore to
        // MaxLife.
        GlobalObjects.Hanger[0].Life = 1;
        game.RunUntil(() => game.Front is MissionView);

        Assert.Equal("Healed", ((MissionView)game.Front).Text);
        Assert.Equal("Happy", GlobalObjects.Flags["Mood"]);
        Assert.Equal(GlobalObjects.Hanger[0].MaxLife, GlobalObjects.Hanger[0].Life);
        game.ReadThrough();
        // The restart part leaves only the start menu once the healed text is read.
        Assert.IsType<StartMenuView>(Assert.Single(game.ActiveViews));
    }

    [Fact]
    public void BasePartOpensItsMissionAndItsZoneWhoseSuccessLeadsOn()
    {
        // The base links briefing 1 and zone 2; the zone's eight enemy counts are all zero, its
        // success leads to 3 and its failure to 4.
        var folder = FolderWithParts(
            new BasePart { ID = 0, Name = "Base", MissionPartId = 1, ZonePartId = 2 },
            Text(1, "Briefing", -1),
            new ZonePart { ID = 2, Name = "Empty", Enemies = new int[8], MaximumEnemiesOnScreen = 5, NextGamePartId = 3, NextPartIdForFailure = 4 },
            Text(3, "Zone won", -1),
            Text(4, "Zone lost", -1));
        using var game = TestGame.Started(folder);

        game.Choose("NEW GAME WITH GAME PARTS");
        var baseView = Assert.IsType<BaseView>(game.Front);
        // Enter with the hand where it starts opens the briefing part; since its next id is -1,
        // reading it ends at the start menu, not back at the base.
        game.Press(Key.Enter);
        Assert.Equal("Briefing", Assert.IsType<MissionView>(game.Front).Text);
        game.ReadThrough();
        Assert.IsType<StartMenuView>(Assert.Single(game.ActiveViews));

        game.Choose("NEW GAME WITH GAME PARTS");
        ((BaseView)game.Front).SelectedBaseArea = Constants.BaseAreaType.StartMission;
        // With every enemy count zero, frames alone lead from the zone to its success part, 3.
        game.Press(Key.Enter);
        game.RunUntil(() => game.Front is MissionView);
        Assert.Equal("Zone won", ((MissionView)game.Front).Text);
    }

    [Fact]
    public void ZonePartsTakeFixedOrRandomEnemiesAndLeadOnFromAFailure()
    {
        // Part 0 is where the new game starts and has the fixed counts 1 to 8; part 1 sets
        // IsEnemySelectionRandom with at most five enemies on screen.
        var folder = FolderWithParts(
            new ZonePart { ID = 0, Name = "Fixed", Enemies = new[] { 1, 2, 3, 4, 5, 6, 7, 8 }, MaximumEnemiesOnScreen = 5, NextGamePartId = 3, NextPartIdForFailure = 4 },
            new ZonePart { ID = 1, Name = "Random", IsEnemySelectionRandom = true, Enemies = new[] { 2, 0, 0, 0, 0, 0, 0, 3 }, MaximumEnemiesOnScreen = 5 },
            Text(3, "Zone won", -1),
            Text(4, "Zone lost", -1));
        using var game = TestGame.Started(folder);

        GlobalObjects.ResetForNewGame();
        // The zone view is built straight from the loaded part, after ResetForNewGame has set up
        // the globals.
        var fixedEnemies = Occupants((ZoneView)GlobalObjects.GameParts[0].GetViewForGamePart(game.StorageDevice));
        // Enemies[i] is the count for order[i]: 1 rock, 2 drones, and so on up to 8 dragons.
        var order = new[] { Ship.ShipType.Rock, Ship.ShipType.Drone, Ship.ShipType.Lurker, Ship.ShipType.Seeker, Ship.ShipType.Knight, Ship.ShipType.Hydra, Ship.ShipType.Shooter, Ship.ShipType.Dragon };
        Assert.Equal(new[] { 1, 2, 3, 4, 5, 6, 7, 8 }, order.Select(type => fixedEnemies[type]));

        game.Choose("NEW GAME WITH GAME PARTS");
        var zone = Assert.IsType<ZoneView>(game.Front);
        // Losing the ship in the fixed zone follows NextPartIdForFailure to part 4.
        zone.PlayerShip.Life = 0;
        game.Frames();
        Assert.Equal("Zone lost", Assert.IsType<MissionView>(game.Front).Text);

        var randomEnemies = Occupants((ZoneView)MissionManager.GetGamePartForId(1, game.StorageDevice).GetViewForGamePart(game.StorageDevice));
        // In random mode the counts total five, which equals both MaximumEnemiesOnScreen and the
        // array's sum 2 + 3. None go to Rock or Drone, even though the first entry is 2.
        Assert.Equal(5, randomEnemies.Values.Sum());
        Assert.Equal(0, randomEnemies[Ship.ShipType.Rock] + randomEnemies[Ship.ShipType.Drone]);
    }

    [Fact]
    public void GeneratedEmptyPartsAreWrittenAndLoaded()
    {
        using var game = TestGame.Started();
        // The command writes five parts, ids 990 to 994, into storage and reports it in a
        // WindowedTextView.
        game.Choose("GENERATE EMPTY GAMEPARTS");

        Assert.Equal("GAME PARTS CREATED!", Assert.IsType<WindowedTextView>(game.Front).Text);
        var files = Directory.GetFiles(game.StoragePath("GameParts")).Select(Path.GetFileName).Order();
        Assert.Equal(new[] { "990-EmptyBasePart.json", "991-EmptyMissionPart.json", "992-EmptyFlagPart.json", "993-TestVideo.json", "994-EmptyZonePart.json" }, files);
        game.ReadThrough();

        game.Choose("TEST LOAD GAMEPARTS");
        Assert.Equal("GAME PARTS LOADED!", Assert.IsType<WindowedTextView>(game.Front).Text);
        // Loading returns the parts keyed by id: exactly the five generated ones.
        Assert.Equal(new[] { 990, 991, 992, 993, 994 }, MissionManager.LoadGameParts().Keys.Order());
    }

    [Fact]
    public void FixAndDeployRewritesTheAssetPartsIntoStorageAndAChangedPartIsPickedUp()
    {
        // The app's Assets/GameParts files are copied into a temp tree beside a run folder, which
        // is the current directory while the command runs.
        var root = Directory.CreateTempSubdirectory("spacesomething-assets-").FullName;
        var assets = Directory.CreateDirectory(Path.Combine(root, "Assets", "GameParts")).FullName;
        foreach (var file in Directory.GetFiles(Path.Combine(AppContext.BaseDirectory, "Assets", "GameParts")))
        {
            File.Copy(file, Path.Combine(assets, Path.GetFileName(file)));
        }

        var workingFolder = Directory.CreateDirectory(Path.Combine(root, "run")).FullName;
        var previousFolder = Directory.GetCurrentDirectory();
        using var game = TestGame.Started();
        try
        {
            // The current directory is process-wide, so it is restored in finally even if the
            // choice throws.
            Directory.SetCurrentDirectory(workingFolder);
            game.Choose("FIX & DEPLOY GAMEPARTS");
        }
        finally
        {
            Directory.SetCurrentDirectory(previousFolder);
        }

        Assert.Equal("Game Parts Reloaded!", Assert.IsType<WindowedTextView>(game.Front).Text);
        var deployed = Directory.GetFiles(game.StoragePath("GameParts")).Select(Path.GetFileName).Order().ToList();
        // Deployed files must match the assets by name and by exact text.
        Assert.Equal(Directory.GetFiles(assets).Select(Path.GetFileName).Order(), deployed);
        Assert.All(deployed, name => Assert.Equal(File.ReadAllText(Path.Combine(assets, name)), File.ReadAllText(game.StoragePath(Path.Combine("GameParts", name)))));

        // Fetching part 0 leaves the flag false, so the later wait can only end once the file edit
        // has set it again.
        game.RunUntil(() => GlobalObjects.GamePartsNeedRefresh, 100000);
        var briefing = Assert.IsType<MissionPart>(MissionManager.GetGamePartForId(0, game.StorageDevice));
        var changed = File.ReadAllText(game.StoragePath("GameParts/0-Briefing.json")).Replace(briefing.Text, "Changed briefing");
        Assert.False(GlobalObjects.GamePartsNeedRefresh);
        // Only the briefing text in part 0's file is replaced; the rest of the JSON stays as
        // deployed.
        File.WriteAllText(game.StoragePath("GameParts/0-Briefing.json"), changed);
        game.RunUntil(() => GlobalObjects.GamePartsNeedRefresh, 100000);

        // The lookup after the refresh returns the edited text.
        Assert.Equal("Changed briefing", ((MissionPart)MissionManager.GetGamePartForId(0, game.StorageDevice)).Text);
    }
}
