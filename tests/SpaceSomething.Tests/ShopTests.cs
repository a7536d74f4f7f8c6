/*
 * Drives the shop and the ship selection menu with key presses in a running game. Checks what each
 * purchase costs and that a purchase the player cannot pay for changes nothing.
 */
using Sixx.Framework.GDK.Constants;
using SpaceSomething.Views;
using Xunit;

namespace SpaceSomething.Tests;

public class ShopTests
{
    [Fact]
    public void ShopRefillsBuysACannonUpgradesAndRefusesWhatThePlayerCannotPay()
    {
        using var game = TestGame.Started();
        var ship = new DragonShip();
        ship.Life -= 30;
        ship.AddCannon(Ship.CannonType.None, Ship.CannonSlot.Right);
        GlobalObjects.Points = 10000;
        var shop = new ShopView(ship);
        game.ActiveViews.Add(shop);

        // The first item refills the 30 missing life for 150 points: 10000 down to 9850.
        game.Press(Key.Enter);
        Assert.Equal(ship.MaxLife, ship.Life);
        Assert.Equal(9850, GlobalObjects.Points);

        game.Press(Key.Down);
        game.Press(Key.Down);
        // Two rows down and three Enters put a gun in the left slot with 200 bullets, for 3000
        // points in all, leaving 6850.
        game.Press(Key.Enter);
        game.Press(Key.Enter);
        game.Press(Key.Enter);
        Assert.Equal(Ship.CannonType.Gun, ship.LeftCannon.CannonType);
        Assert.Equal(200, ship.Bullets);
        Assert.Equal(6850, GlobalObjects.Points);

        // An empty slot offers the laser and then the gun.
        game.Press(Key.Down);
        game.Press(Key.Down);
        game.Press(Key.Enter);
        game.Press(Key.Down);
        game.Press(Key.Down);
        game.Press(Key.Enter);
        game.Press(Key.Down);
        game.Press(Key.Enter);
        // The right gun also costs 3000, leaving 3850.
        Assert.Equal(Ship.CannonType.Gun, ship.RightCannon.CannonType);
        Assert.Equal(3850, GlobalObjects.Points);

        // A laser for 5000 is refused with 3850 points.
        game.Press(Key.Down);
        game.Press(Key.Down);
        game.Press(Key.Enter);
        game.Press(Key.Enter);
        game.Press(Key.Enter);
        // The refused laser leaves both the left gun and the points unchanged.
        Assert.Equal(Ship.CannonType.Gun, ship.LeftCannon.CannonType);
        Assert.Equal(3850, GlobalObjects.Points);

        game.Press(Key.Down);
        game.Press(Key.Enter);
        game.Press(Key.Down);
        game.Press(Key.Down);
        game.Press(Key.Enter);
        // Move speed rises to 7 for 1500 points, leaving 2350.
        Assert.Equal(7, ship.MoveSpeed);
        Assert.Equal(2350, GlobalObjects.Points);

        GlobalObjects.Points = 500;
        game.Press(Key.Up);
        game.Press(Key.Up);
        game.Press(Key.Enter);
        // With only 500 points the max life upgrade is refused, so MaxLife stays 300.
        Assert.Equal(300, ship.MaxLife);
        Assert.Equal(500, GlobalObjects.Points);

        game.Press(Key.Escape);
        // Escape closes the shop, leaving it inactive.
        Assert.False(shop.IsActive);
    }

    [Fact]
    public void ShipSelectionHandsTheChosenShipToItsCallback()
    {
        using var game = TestGame.Started();
        var ships = new List<Ship> { new DragonShip(), new KnightShip() };
        (Ship Ship, int Index) chosen = default;
        var selection = new ShipSelectionMenuView(ships, (ship, index) => chosen = (ship, index));
        game.ActiveViews.Add(selection);
        game.Frames();

        // Down, then Enter, picks the second ship; the callback gets it with index 1, and the menu
        // closes.
        game.Press(Key.Down);
        game.Press(Key.Enter);

        Assert.Same(ships[1], chosen.Ship);
        Assert.Equal(1, chosen.Index);
        Assert.False(selection.IsActive);
    }
}
