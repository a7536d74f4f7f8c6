/*
 * Tests ships and projectiles directly, without a game loop, by calling Tick with lists of pressed
 * and released keys. Covers firing costs, energy recharge, enemy wrap-around, shot travel, hits
 * and shields, pickups, and the enemy factory.
 */
using Microsoft.Xna.Framework;
using Sixx.Framework.GDK.Constants;
using Xunit;

namespace SpaceSomething.Tests;

public class ShipTests
{
    /// <summary>
    /// A shared empty key list for ticks with no input; the tests only read it.
    /// </summary>
    private static readonly List<KeyType> None = new();

    /// <summary>
    /// One tick with the key pressed, then one with it released; the tests count each call as one
    /// shot attempt.
    /// </summary>
    private static void Fire(Ship ship, KeyType shot)
    {
        ship.Tick(new List<KeyType> { shot }, None);
        ship.Tick(None, new List<KeyType> { shot });
    }

    [Fact]
    public void LaserShotsCostEnergyAndStopWhenItRunsOut()
    {
        // With recharge off, 120 energy pays for two laser shots and leaves 20, so each costs 50
        // and the third is refused.
        var ship = new DragonShip(100, 300, true) { EnergyRechargeRate = 0, Energy = 120 };

        Fire(ship, KeyType.ShootDown);
        Fire(ship, KeyType.ShootDown);
        Fire(ship, KeyType.ShootDown);

        Assert.Equal(2, ship.Projectiles.Count);
        Assert.Equal(20, ship.Energy);
    }

    [Fact]
    public void GunShotsUseBulletsAndEachBarrelFires()
    {
        // One bullet fires all three barrels at once, the second attempt finds no bullets, and
        // energy stays full.
        var ship = new DragonShip(100, 300, true);
        ship.AddCannon(Ship.CannonType.Gun, Ship.CannonSlot.Left);
        ship.LeftCannon.Barrels = 3;
        ship.Bullets = 1;

        Fire(ship, KeyType.ShootLeft);
        Fire(ship, KeyType.ShootLeft);

        Assert.Equal(3, ship.Projectiles.Count);
        Assert.Equal(0, ship.Bullets);
        Assert.Equal(ship.MaxEnergy, ship.Energy);
    }

    [Fact]
    public void AnEmptyCannonNeverFires()
    {
        var ship = new SeekerShip();

        Fire(ship, KeyType.ShootDown);

        Assert.Equal(Ship.CannonType.None, ship.MiddleCannon.CannonType);
        Assert.Empty(ship.Projectiles);
    }

    [Fact]
    public void EnergyRechargesEveryFewTicksUpToTheMaximum()
    {
        // One recharge period raises 400 to 445, so 45 per period; three more periods would reach
        // 580, so MaxEnergy must cap it.
        var ship = new DragonShip { Energy = 400 };

        for (var i = 0; i < ship.EnergyRechargeFrequency; i++)
        {
            ship.Tick(None, None);
        }

        Assert.Equal(445, ship.Energy);
        for (var i = 0; i < ship.EnergyRechargeFrequency * 3; i++)
        {
            ship.Tick(None, None);
        }

        Assert.Equal(ship.MaxEnergy, ship.Energy);
    }

    [Fact]
    public void EnemyShipsActOnTheirAIAndReenterAtTheTopAfterPassingTheBottom()
    {
        var rock = Ship.GetEnemyShip(Ship.ShipType.Rock);
        Assert.False(rock.IsPlayer);
        // Though MoveUp is passed, the rock goes on down from y 498 past the bottom and reappears
        // at minus its height, above the top.
        rock.Position = new Point(100, 498);

        rock.Tick(new List<KeyType> { KeyType.MoveUp }, None);

        Assert.Equal(new Point(100, -rock.Height), rock.Position);
    }

    [Fact]
    public void ShotsTravelAwayFromTheirShooterAndLeaveItsListOffScreen()
    {
        var player = new KnightShip(100, 300, true);
        Fire(player, KeyType.ShootDown);
        var shot = Assert.Single(player.Projectiles);
        var drone = Ship.GetEnemyShip(Ship.ShipType.Drone);
        // The drone fires on its own first tick, with no keys.
        drone.Tick(None, None);
        var enemyShot = Assert.Single(drone.Projectiles);
        var y = shot.Position.Y;
        var enemyY = enemyShot.Position.Y;

        shot.Tick();
        enemyShot.Tick();

        // The player's shot moves up by its Speed and the enemy's moves down by its Speed; after
        // 20 more ticks the player's shot has left the list.
        Assert.Equal(y - shot.Speed, shot.Position.Y);
        Assert.Equal(enemyY + enemyShot.Speed, enemyShot.Position.Y);
        for (var i = 0; i < 20; i++)
        {
            player.Tick(None, None);
        }

        Assert.Empty(player.Projectiles);
    }

    [Fact]
    public void HitsTakeLifeOrWhileShieldingEnergyAndEachShotHitsOnce()
    {
        var shooter = new DragonShip(0, 300, false);
        shooter.Tick(None, None);
        var target = new LurkerShip(0, 400, true);
        shooter.AddCannon(Ship.CannonType.Laser, Ship.CannonSlot.Middle);
        var shotCount = shooter.Projectiles.Count;
        var shot = new Projectile(shooter, shooter.MiddleCannon, 0);
        shooter.Projectiles.Add(shot);

        // A second Hit on the same target takes no more life, and the shot is dropped from the
        // shooter's list, back to the earlier count.
        shot.Hit(target);
        shot.Hit(target);
        Assert.Equal(target.MaxLife - shot.Power, target.Life);
        Assert.Equal(shotCount, shooter.Projectiles.Count);

        // With Shield held and 10 energy, the hit costs energy instead of life, and energy stops
        // at 0.
        target.Tick(new List<KeyType> { KeyType.Shield }, None);
        target.Energy = 10;
        var shielded = new Projectile(shooter, shooter.MiddleCannon, 0);
        shooter.Projectiles.Add(shielded);
        shielded.Hit(target);
        Assert.Equal(target.MaxLife - shot.Power, target.Life);
        Assert.Equal(0, target.Energy);
    }

    [Fact]
    public void ALifePickupFillsNoFurtherThanMaxLife()
    {
        // 290 plus 25 would be 315, but life stops at MaxLife.
        var ship = new DragonShip { Life = 290 };

        new LifeItem(Point.Zero, 25).Receive(ship);

        Assert.Equal(ship.MaxLife, ship.Life);
    }

    [Fact]
    public void EveryEnemyTypeHasItsEnemyShip()
    {
        // Skip(1) leaves out the first ShipType; every other value must build a non-player ship of
        // that type.
        foreach (var type in Enum.GetValues<Ship.ShipType>().Skip(1))
        {
            var ship = Ship.GetEnemyShip(type);
            Assert.Equal(type, ship.Type);
            Assert.False(ship.IsPlayer);
        }
    }
}
