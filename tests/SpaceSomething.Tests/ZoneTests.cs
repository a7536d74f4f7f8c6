/*
 * Runs a ZoneView inside the real game loop and checks player movement, firing, shielding, enemy
 * destruction, ramming, pickups and how a zone ends. Each test resets the static GlobalObjects
 * state and seeds its random source, so enemy spawns repeat from run to run. Success and failure
 * are observed through the callbacks that StartZone passes in, which set the won and lost fields.
 * Enemy ships are read through reflection, since the zone does not expose them publicly.
 */
using System.Reflection;
using Microsoft.Xna.Framework;
using Sixx.Framework.GDK.Constants;
using SpaceSomething.Views;
using Xunit;

namespace SpaceSomething.Tests;

public class ZoneTests
{
    /// <summary>
    /// Set only by the callbacks given to the zone in StartZone. Because xUnit builds a new test
    /// class instance for every test, both start false.
    /// </summary>
    private bool won;
    private bool lost;

    private ZoneView StartZone(TestGame game, Ship.ShipType enemyType, int count)
    {
        // Clears the state left over from earlier tests and fixes the seed at 1, so the same
        // enemies appear in the same way on every run.
        GlobalObjects.ResetForNewGame();
        GlobalObjects.Rand = new Random(1);
        var zone = new ZoneView(GlobalObjects.Hanger[0], new Dictionary<Ship.ShipType, int> { { enemyType, count } }, 1, false, 5, view => won = true, view => lost = true);
        game.ActiveViews.Add(zone);
        return zone;
    }

    /// <summary>
    /// The zone keeps its ships in a non-public property. The tests find the player at index 0 and
    /// the spawned enemy at index 1.
    /// </summary>
    private static List<Ship> Ships(ZoneView zone) =>
        (List<Ship>)typeof(ZoneView).GetProperty("Ships", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(zone);

    [Fact]
    public void PlayerShipMovesAndShootsWithTheZoneKeys()
    {
        using var game = TestGame.Started();
        var zone = StartZone(game, Ship.ShipType.Rock, 1);
        var ship = zone.PlayerShip;
        var start = ship.Position;

        // Each key is held for three frames and then released for one. The ship should move three
        // times its MoveSpeed along that axis, so a MoveSpeed of 4 gives 12 pixels.
        foreach (var (key, step) in new[] { (Key.W, new Point(0, -1)), (Key.S, new Point(0, 1)), (Key.A, new Point(-1, 0)), (Key.D, new Point(1, 0)) })
        {
            var from = ship.Position;
            game.Held.Add(key);
            game.Frames(3);
            game.Held.Remove(key);
            game.Frames();
            Assert.Equal(from + new Point(step.X * 3 * ship.MoveSpeed, step.Y * 3 * ship.MoveSpeed), ship.Position);
        }

        // Up cancels down and left cancels right, so the four moves bring the ship back to where
        // it started.
        Assert.Equal(start, ship.Position);
        // Each arrow press fires one projectile and uses energy, so three presses leave three
        // projectiles in flight.
        game.Press(Key.Left);
        game.Press(Key.Down);
        game.Press(Key.Right);
        Assert.Equal(3, ship.Projectiles.Count);
        Assert.True(ship.Energy < ship.MaxEnergy);

        // The shield stays up only while Space is held down.
        game.Held.Add(Key.Space);
        game.Frames();
        Assert.True(ship.IsShielding);
        Assert.Equal("yes", GlobalObjects.Flags["PlayerActivatedShield"]);
        game.Held.Remove(Key.Space);
        game.Frames();
        Assert.False(ship.IsShielding);
    }

    [Fact]
    public void RockIsShotDownForPointsLeavesACrystalAndTheClearedZoneRunsItsSuccessAction()
    {
        using var game = TestGame.Started();
        var zone = StartZone(game, Ship.ShipType.Rock, 1);
        game.RunUntil(() => Ships(zone).Count == 2);
        var rock = Ships(zone)[1];
        Assert.Equal(Ship.ShipType.Rock, rock.Type);
        var top = rock.Position.Y;
        game.Frames();
        Assert.True(rock.Position.Y > top);

        var points = GlobalObjects.Points;
        var frames = 0;
        // Each Press runs two frames, so frames counts the frames that have run. The score must
        // rise by at least one point per frame plus 150, so 20 frames needs 170 more points.
        for (; frames < 100 && rock.Life > 0; frames += 2)
        {
            game.Press(Key.Down);
        }

        Assert.DoesNotContain(rock, Ships(zone));
        Assert.True(GlobalObjects.Points >= points + frames + 150);
        var crystal = Assert.IsType<CrystalItem>(Assert.Single(zone.Items));

        Assert.False(won);
        // Putting the player onto the crystal collects it within a single frame.
        zone.PlayerShip.Position = crystal.Position;
        game.Frames();
        Assert.Single(GlobalObjects.CollectedCrystals);
        Assert.Empty(zone.Items);
        game.RunUntil(() => won);
        Assert.False(zone.IsActive);
        Assert.False(lost);
    }

    [Fact]
    public void AShipThatRamsThePlayerPushesItAwayAndBothLoseLife()
    {
        using var game = TestGame.Started();
        var zone = StartZone(game, Ship.ShipType.Rock, 1);
        game.RunUntil(() => Ships(zone).Count == 2);
        var rock = Ships(zone)[1];
        var player = zone.PlayerShip;
        var from = player.Position;
        // With the rock placed 20 pixels to the right, one frame should push the player 10 pixels
        // left. Each ship then loses a tenth of the other's MaxLife, so a rock MaxLife of 50 costs
        // the player 5.
        rock.Position = from + new Point(20, 0);

        game.Frames();

        Assert.Equal(from.X - 10, player.Position.X);
        Assert.Equal(player.MaxLife - (rock.MaxLife / 10), player.Life);
        Assert.Equal(rock.MaxLife - (player.MaxLife / 10), rock.Life);
    }

    [Fact]
    public void PickupsAreReceivedByThePlayerShip()
    {
        using var game = TestGame.Started();
        var zone = StartZone(game, Ship.ShipType.Rock, 1);
        var ship = zone.PlayerShip;
        // The ship starts 40 below its MaxLife, so the 25 from the life item leaves it 15 short.
        ship.Life = ship.MaxLife - 40;
        var points = GlobalObjects.Points;
        foreach (var item in new Item[] { new LifeItem(ship.Position, 25), new BulletItem(ship.Position, 10), new PointItem(ship.Position, 1000) })
        {
            item.WithContainer(zone);
            zone.Items.Add(item);
        }

        game.Frames();

        Assert.Empty(zone.Items);
        Assert.Equal(ship.MaxLife - 15, ship.Life);
        Assert.Equal(10, ship.Bullets);
        Assert.True(GlobalObjects.Points >= points + 1000);
    }

    [Fact]
    public void HitsOnAShieldingShipAreTakenFromItsEnergy()
    {
        using var game = TestGame.Started();
        var zone = StartZone(game, Ship.ShipType.Drone, 1);
        // With recharge turned off, any energy the shield spends stays spent and shows up in the
        // check.
        zone.PlayerShip.EnergyRechargeRate = 0;
        game.Held.Add(Key.Space);

        // The drone keeps firing until a hit lands. With the shield up, that hit should come out
        // of energy and leave life untouched.
        game.RunUntil(() => GlobalObjects.Flags["PlayerTookDamage"] == "yes");

        Assert.Equal(zone.PlayerShip.MaxLife, zone.PlayerShip.Life);
        Assert.True(zone.PlayerShip.Energy < zone.PlayerShip.MaxEnergy);
    }

    [Fact]
    public void PlayersDeathRunsTheFailureAction()
    {
        using var game = TestGame.Started();
        var zone = StartZone(game, Ship.ShipType.Rock, 1);
        // A player at zero life ends the zone on the next frame through the failure callback.
        zone.PlayerShip.Life = 0;

        game.Frames();

        Assert.True(lost);
        Assert.False(won);
    }

    [Fact]
    public void ZoneWithoutActionsEndsInTheInterstitialOrTheGameOverScreen()
    {
        using var game = TestGame.Started();
        GlobalObjects.ResetForNewGame();
        // This zone is built without callbacks and with no enemies. Once it is cleared it falls
        // back to the interstitial, and Enter there returns to the start menu alone.
        game.ActiveViews.Add(new ZoneView(GlobalObjects.Hanger[0], new Dictionary<Ship.ShipType, int>(), 3));

        game.RunUntil(() => game.Front is InterstitialView);
        game.Press(Key.Enter);
        Assert.IsType<StartMenuView>(Assert.Single(game.ActiveViews));

        var zone = new ZoneView(GlobalObjects.Hanger[0], new Dictionary<Ship.ShipType, int> { { Ship.ShipType.Rock, 1 } }, 3);
        game.ActiveViews.Add(zone);
        zone.PlayerShip.Life = 0;
        // Three frames are allowed for the zone to close and put up exactly one game-over screen.
        game.Frames(3);
        Assert.IsType<GameOverView>(game.Front);
        Assert.Single(game.ActiveViews.Items.OfType<GameOverView>());
        Assert.False(zone.IsActive);
        game.Choose("MAIN MENU");
        Assert.IsType<StartMenuView>(Assert.Single(game.ActiveViews));
    }
}
