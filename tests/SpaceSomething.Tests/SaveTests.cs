/*
 * Saves a game to a slot from the base screen, then loads it in a new game over the same storage
 * folder, checking ships, points, state, crystals and the campaign chosen. Also checks that an
 * empty slot loads nothing.
 */
using Sixx.Framework.GDK.Constants;
using Sixx.Framework.GDK.Controls.Views;
using SpaceSomething.Game;
using SpaceSomething.Views;
using Xunit;
using BaseView = SpaceSomething.Views.BaseView;
using MissionView = SpaceSomething.Views.MissionView;

namespace SpaceSomething.Tests;

public class SaveTests
{
    [Fact]
    public void SavedGameIsLoadedBackWithItsShipsPointsAndState()
    {
        string folder;
        // The knight is built before either game so the loaded ship can be compared with it,
        // including a three-barrel gun on the left.
        var knight = new KnightShip(0, 0, true) { Life = 123, Bullets = 45, MoveSpeed = 9 };
        knight.AddCannon(Ship.CannonType.Gun, Ship.CannonSlot.Left);
        knight.LeftCannon.Barrels = 3;
        using (var game = TestGame.Started())
        {
            folder = game.Folder;
            GlobalObjects.ResetForNewGame();
            GlobalObjects.Hanger = new List<Ship> { knight };
            GlobalObjects.Points = 1234;
            GlobalObjects.GameState = GameState.CompletedFirstMission;
            GlobalObjects.CollectedCrystals.Add((int)CrystalTypes.Green);
            var level = MissionManager.GetNextLevelFromCampaign(GlobalObjects.Campaigns[0]);
            game.ActiveViews.AddRange(level.Views);
            game.ReadThrough();
            var baseView = Assert.IsType<BaseView>(game.Front);

            baseView.SelectedBaseArea = Constants.BaseAreaType.SaveGame;
            game.Press(Key.Enter);
            // Empty slots are listed as "SLOT n: EMPTY"; a saved slot is later listed by its
            // points, as "SLOT 2: 1234 POINTS".
            game.Choose("SLOT 2: EMPTY");

            Assert.True(File.Exists(game.StoragePath("Saves/Slot2.json")));
            Assert.Equal("Game save in slot 2!", Assert.IsType<WindowedTextView>(game.Front).Text);
        }

        // Globals are reset between the two games, so every value checked after loading must come
        // from the save file.
        GlobalObjects.ResetForNewGame();
        using (var game = TestGame.Started(folder))
        {
            game.Choose("LOAD GAME");
            game.Choose("SLOT 2: 1234 POINTS");

            var ship = Assert.IsType<KnightShip>(Assert.Single(GlobalObjects.Hanger));
            Assert.Equal((123, 45, 9, knight.MaxLife), (ship.Life, ship.Bullets, ship.MoveSpeed, ship.MaxLife));
            Assert.Equal((Ship.CannonType.Gun, 3), (ship.LeftCannon.CannonType, ship.LeftCannon.Barrels));
            // The middle cannon was never set on the knight and still comes back as a laser.
            Assert.Equal(Ship.CannonType.Laser, ship.MiddleCannon.CannonType);
            Assert.True(ship.IsPlayer);
            Assert.Equal(1234, GlobalObjects.Points);
            Assert.Equal(GameState.CompletedFirstMission, GlobalObjects.GameState);
            Assert.Equal(new[] { (int)CrystalTypes.Green }, GlobalObjects.CollectedCrystals);
            // The loaded state selects the campaign whose milestone is CompletedFirstMission and
            // opens its briefing, with the start menu gone.
            Assert.Equal(GameState.CompletedFirstMission, GlobalObjects.CurrentCampaign.GameStateMilestone);
            Assert.Equal(GlobalObjects.CurrentCampaign.BeforeText, Assert.IsType<MissionView>(game.Front).Text);
            Assert.DoesNotContain(game.ActiveViews, view => view is StartMenuView);
        }
    }

    [Fact]
    public void LoadingAnEmptySlotDoesNothing()
    {
        using var game = TestGame.Started();
        game.Choose("LOAD GAME");
        Assert.Equal("LOAD GAME\n", ((GameSelectionView)game.Front).Menu.Title);

        // Choosing an empty slot returns to just the start menu, with nothing loaded.
        game.Choose("SLOT 1: EMPTY");

        Assert.IsType<StartMenuView>(Assert.Single(game.ActiveViews));
    }
}
