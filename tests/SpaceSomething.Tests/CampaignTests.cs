/*
 * Drives a whole game from its start menu to check the campaign flow: the new-game story screens,
 * the base screen's hand and areas, winning, losing, pausing, and reading or defaulting the
 * campaign and character files. Each test starts its own TestGame, some over a temp folder holding
 * a prepared campaign list. It steers the game with key presses, menu choices, frame runs and
 * reads through text views. It then asserts on the front view, the active view list and the static
 * state in GlobalObjects, which is reset with ResetForNewGame before a level is built.
 */
using System.Text.Json;
using Sixx.Framework.GDK.Architecture;
using Sixx.Framework.GDK.Constants;
using Sixx.Framework.GDK.Controls.Views;
using SpaceSomething.Game;
using SpaceSomething.Views;
using Xunit;
using BaseView = SpaceSomething.Views.BaseView;
using MissionView = SpaceSomething.Views.MissionView;

namespace SpaceSomething.Tests;

public class CampaignTests
{
    /// <summary>
    /// Storage that holds a campaign list before the game starts, as the game reads it.
    /// </summary>
    private static string FolderWithCampaigns(params Campaign[] campaigns)
    {
        // A fresh temp folder per call keeps each test's campaign list apart from every other
        // test's.
        var folder = Directory.CreateTempSubdirectory("spacesomething-").FullName;
        File.WriteAllText(Path.Combine(folder, "CampaignList.dat"), JsonSerializer.Serialize(campaigns));
        return folder;
    }

    /// <summary>
    /// The texts carry the id ("Briefing 1", "Won 1", "Lost 1") so assertions can tell campaigns
    /// apart; no RockCount is set, and a null nextMissionId makes it the last campaign.
    /// </summary>
    private static Campaign EmptyZone(int id, int? nextMissionId, GameState milestone, GameState success) => new()
    {
        ID = id,
        GameStateMilestone = milestone,
        BeforeText = $"Briefing {id}",
        SuccessText = $"Won {id}",
        FailureText = $"Lost {id}",
        SuccessGameState = success,
        NextMissionId = nextMissionId
    };

    /// <summary>
    /// Starts a new game and plays the start of the current campaign's level, as the opening
    /// cinematic's last screen does.
    /// </summary>
    private static BaseView StartLevel(TestGame game)
    {
        // Resetting first gives CurrentCampaign and the hangar their new-game values before the
        // level's views are built from them.
        GlobalObjects.ResetForNewGame();
        var level = MissionManager.GetNextLevelFromCampaign(GlobalObjects.CurrentCampaign);
        game.ActiveViews.AddRange(level.Views);
        // Reading through the level's briefing leaves its base screen in front.
        game.ReadThrough();
        return Assert.IsType<BaseView>(game.Front);
    }

    [Fact]
    public void NewGamePlaysTheVideoAndTheFiveStoryScreensIntoTheFirstBaseScreen()
    {
        using var game = TestGame.Started();
        game.Choose("NEW GAME");

        Assert.IsType<VideoView>(game.Front);
        game.RunUntil(() => game.Front is MissionView);
        var texts = new List<string>();
        // Story screens are told from the campaign briefing by length: only texts over 300
        // characters count as story, so the loop stops at the briefing.
        while (game.Front is MissionView story && story.Text.Length > 300)
        {
            texts.Add(story.Text);
            // Enter alone does not replace the story view in front; ReadThrough then moves on to
            // the next screen.
            game.Press(Key.Enter);
            Assert.Same(story, game.Front);
            game.ReadThrough();
        }

        // Distinct guards against one text being seen twice, so five distinct texts means five
        // separate story screens.
        Assert.Equal(5, texts.Distinct().Count());
        Assert.StartsWith("Many years ago", texts[0]);
        var briefing = Assert.IsType<MissionView>(game.Front);
        Assert.Equal(GlobalObjects.Campaigns[0].BeforeText, briefing.Text);
        game.ReadThrough();
        Assert.IsType<BaseView>(game.Front);
        // Reaching the base after the briefing passes no milestone, so the state stays
        // BeforeStart.
        Assert.Equal(GameState.BeforeStart, GlobalObjects.GameState);
    }

    [Fact]
    public void BaseScreenHandMovesOverTheAreasAndOpensTheMissionTheZoneAndTheStartMenu()
    {
        using var game = TestGame.Started();
        var baseView = StartLevel(game);

        // The hand starts on ViewMission; Up goes to SaveGame, and Right from there comes back to
        // ViewMission.
        Assert.Equal(Constants.BaseAreaType.ViewMission, baseView.SelectedBaseArea);
        game.Press(Key.Up);
        Assert.Equal(Constants.BaseAreaType.SaveGame, baseView.SelectedBaseArea);
        game.Press(Key.Right);
        Assert.Equal(Constants.BaseAreaType.ViewMission, baseView.SelectedBaseArea);

        // A step back and Enter in one frame pick the area the hand wraps to.
        game.Held.Add(Key.Up);
        game.Press(Key.Enter);
        game.Held.Remove(Key.Up);
        // Up from ViewMission lands on SaveGame, so this Enter opens the save slot menu, a
        // GameSelectionView.
        Assert.IsType<GameSelectionView>(game.Front);
        // Escape closes that menu and Right brings the hand back to ViewMission, with the same
        // base view in front.
        game.Press(Key.Escape);
        game.Press(Key.Right);
        Assert.Same(baseView, game.Front);

        // Enter on ViewMission reopens the current campaign's briefing, and reading it returns to
        // the same base view object.
        game.Press(Key.Enter);
        var briefing = Assert.IsType<MissionView>(game.Front);
        Assert.Equal(GlobalObjects.CurrentCampaign.BeforeText, briefing.Text);
        game.ReadThrough();
        Assert.Same(baseView, game.Front);

        game.Press(Key.Down);
        Assert.Equal(Constants.BaseAreaType.StartMission, baseView.SelectedBaseArea);
        game.Press(Key.Enter);
        var zone = Assert.IsType<ZoneView>(game.Front);
        // Starting the mission flies the hangar's first ship, and the base view is inactive while
        // the zone runs.
        Assert.Same(GlobalObjects.Hanger[0], zone.PlayerShip);
        Assert.False(baseView.IsActive);

        // Escape in the zone opens the pause menu, whose QUIT GAME ends at the start menu; a
        // second level is then built to check ExitGame.
        game.Press(Key.Escape);
        game.Choose("QUIT GAME");
        baseView = StartLevel(game);
        baseView.SelectedBaseArea = Constants.BaseAreaType.ExitGame;
        game.Press(Key.Enter);
        Assert.IsType<StartMenuView>(Assert.Single(game.ActiveViews));
    }

    [Fact]
    public void WinningAMissionShowsTheSuccessTextAndTheNextMissionsBaseScreen()
    {
        // Campaign 1 leads to 2, which starts at 1's success state; campaign 2 has no next, so
        // winning it finishes the list.
        var folder = FolderWithCampaigns(
            EmptyZone(1, 2, GameState.BeforeStart, GameState.CompletedFirstMission),
            EmptyZone(2, null, GameState.CompletedFirstMission, GameState.CompletedSecondMission));
        using var game = TestGame.Started(folder);
        var baseView = StartLevel(game);
        baseView.SelectedBaseArea = Constants.BaseAreaType.StartMission;
        game.Press(Key.Enter);

        // No input is given: running frames alone brings up campaign 1's success text.
        game.RunUntil(() => game.Front is MissionView);
        Assert.Equal("Won 1", ((MissionView)game.Front).Text);
        game.ReadThrough();
        Assert.Equal(GameState.CompletedFirstMission, GlobalObjects.GameState);
        // Reading the success text sets the state to campaign 1's SuccessGameState and makes
        // campaign 2 current, with its briefing shown next.
        Assert.Equal(2, GlobalObjects.CurrentCampaign.ID);
        Assert.Equal("Briefing 2", ((MissionView)game.Front).Text);
        game.ReadThrough();
        baseView = Assert.IsType<BaseView>(game.Front);

        baseView.SelectedBaseArea = Constants.BaseAreaType.StartMission;
        game.Press(Key.Enter);
        game.RunUntil(() => game.Front is MissionView);
        game.ReadThrough();
        // After the last campaign's success text, a WindowedTextView says all levels are done; the
        // trailing space is part of the expected text, and reading it leaves only the start menu.
        var alert = Assert.IsType<WindowedTextView>(game.Front);
        Assert.Equal("You have completed all of the levels. ", alert.Text);
        game.ReadThrough();
        Assert.IsType<StartMenuView>(Assert.Single(game.ActiveViews));
    }

    [Fact]
    public void LosingAMissionShowsTheFailureTextAndTheSameMissionWithAShipToFly()
    {
        var campaign = EmptyZone(1, null, GameState.BeforeStart, GameState.CompletedFirstMission);
        // One rock is set so the zone is still running when Life is set to 0; a single frame then
        // turns that into the failure text.
        campaign.RockCount = 1;
        using var game = TestGame.Started(FolderWithCampaigns(campaign));
        var baseView = StartLevel(game);
        baseView.SelectedBaseArea = Constants.BaseAreaType.StartMission;
        game.Press(Key.Enter);
        var lostShip = ((ZoneView)game.Front).PlayerShip;
        lostShip.Life = 0;
        game.Frames();

        Assert.Equal("Lost 1", ((MissionView)game.Front).Text);
        game.ReadThrough();
        Assert.Equal("Briefing 1", ((MissionView)game.Front).Text);
        game.ReadThrough();
        Assert.IsType<BaseView>(game.Front);
        Assert.Equal(1, GlobalObjects.CurrentCampaign.ID);
        // A loss drops the lost ship from the hangar and leaves a ship with life first, while the
        // campaign stays at 1.
        Assert.DoesNotContain(lostShip, GlobalObjects.Hanger);
        Assert.True(GlobalObjects.Hanger[0].Life > 0);
    }

    [Fact]
    public void PauseContinuesOrQuitsToTheStartMenu()
    {
        using var game = TestGame.Started();
        GlobalObjects.ResetForNewGame();
        var zone = new ZoneView(GlobalObjects.Hanger[0], new Dictionary<Ship.ShipType, int> { { Ship.ShipType.Rock, 1 } }, 1);
        game.ActiveViews.Add(zone);
        game.Frames(2);

        game.Press(Key.Escape);
        Assert.IsType<PauseView>(game.Front);
        var points = GlobalObjects.Points;
        // Ten frames while paused leave Points unchanged, but ten frames after CONTINUE raise
        // them.
        game.Frames(10);
        Assert.Equal(points, GlobalObjects.Points);

        game.Choose("CONTINUE");
        Assert.Same(zone, game.Front);
        game.Frames(10);
        Assert.True(GlobalObjects.Points > points);

        game.Press(Key.Escape);
        game.Choose("QUIT GAME");
        Assert.IsType<StartMenuView>(Assert.Single(game.ActiveViews));
    }

    [Fact]
    public void CampaignAndCharacterFilesAreWrittenWithDefaultsWhenMissingOrUnreadable()
    {
        using (var game = TestGame.Started())
        {
            // With nothing in storage, starting writes the default campaign list (compared by id)
            // and the character file, and loads two characters.
            var campaigns = JsonSerializer.Deserialize<List<Campaign>>(File.ReadAllText(game.StoragePath("CampaignList.dat")));
            Assert.Equal(GlobalObjects.GetDefaultCampaigns().Select(c => c.ID), campaigns.Select(c => c.ID));
            Assert.Equal(2, GlobalObjects.MissionViewCharacters.Count);
            Assert.True(File.Exists(game.StoragePath("MissionViewCharacters.dat")));
        }

        var folder = Directory.CreateTempSubdirectory("spacesomething-").FullName;
        // The second start finds a campaign list that is not JSON and a character entry naming a
        // texture that does not exist.
        File.WriteAllText(Path.Combine(folder, "CampaignList.dat"), "not json");
        File.WriteAllText(Path.Combine(folder, "MissionViewCharacters.dat"), "[{\"SpriteSheetTextureName\":\"NoSuchTexture\"}]");
        using (TestGame.Started(folder))
        {
            // Both fall back to defaults: the campaign count matches, the default character key is
            // present, and the rewritten file no longer names the missing texture.
            Assert.Equal(GlobalObjects.GetDefaultCampaigns().Count, GlobalObjects.Campaigns.Count);
            Assert.Contains("images\\MissionViewCharacter", GlobalObjects.MissionViewCharacters.Keys);
            Assert.DoesNotContain("NoSuchTexture", File.ReadAllText(Path.Combine(folder, "MissionViewCharacters.dat")));
        }
    }

    [Fact]
    public void CampaignListIsReadWhenPresent()
    {
        // A single stored campaign with id 7 replaces the defaults instead of being added to them.
        using var game = TestGame.Started(FolderWithCampaigns(EmptyZone(7, null, GameState.BeforeStart, GameState.None)));

        Assert.Equal(7, Assert.Single(GlobalObjects.Campaigns).ID);
    }
}
