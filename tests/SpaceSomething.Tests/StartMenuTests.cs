/*
 * Drives the start menu of a real game, run frame by frame over its own storage folder, to check
 * the menu's options, ships and stars, and what three options do when reached by pressing Down and
 * confirmed with Enter.
 */
using Microsoft.Xna.Framework;
using Sixx.Framework.GDK.Controls.Views;
using SpaceSomething.Views;
using Xunit;

namespace SpaceSomething.Tests;

public class StartMenuTests
{
    [Fact]
    public void StartMenuShowsItsNineOptionsAndExitClosesTheGame()
    {
        using var game = TestGame.Started();
        var menu = Assert.IsType<StartMenuView>(game.Front);
        Assert.Equal(
            new[] { "NEW GAME", "NEW GAME WITH GAME PARTS", "LOAD GAME", "FIX & DEPLOY GAMEPARTS", "TEST TOASTS", "GENERATE EMPTY GAMEPARTS", "TEST LOAD GAMEPARTS", "TEST TOAST", "EXIT" },
            menu.Menu.Options.Select(option => option.Text));
        Assert.Equal(7, menu.Ships.Count);
        // Stars are looked for only after five more frames have run, not right after start.
        game.Frames(5);
        Assert.NotEmpty(menu.Stars);

        var exiting = false;
        // The handler is attached before choosing so that the exit raised by the choice is
        // recorded.
        game.Exiting += (sender, e) => exiting = true;
        game.Choose("EXIT");

        Assert.Empty(game.ActiveViews);
        Assert.True(exiting);
    }

    [Fact]
    public void TestToastsSlidesEightToastsInAndOut()
    {
        using var game = TestGame.Started();
        game.Choose("TEST TOASTS");

        Assert.Equal(8, game.ActiveViews.OfType<ToastView>().Count());
        // RunUntil fails the test if the toasts are still showing after 3000 frames.
        game.RunUntil(() => !game.ActiveViews.OfType<ToastView>().Any());
        Assert.IsType<StartMenuView>(game.Front);
    }

    [Fact]
    public void TestToastShowsTheControlsText()
    {
        using var game = TestGame.Started();
        game.Choose("TEST TOAST");

        Assert.IsType<ToastView>(game.Front);
        game.Frames(20);
        // Reads back a 492 by 92 pixel area that starts 4 pixels in from the top left corner of
        // the screen.
        var inside = game.Screen(new Rectangle(4, 4, 492, 92));
        Assert.Equal(Color.Black, inside.GroupBy(pixel => pixel).MaxBy(colour => colour.Count()).Key);
        Assert.Contains(inside, pixel => pixel.R > 200 && pixel.G > 200 && pixel.B > 200);
        game.RunUntil(() => game.Front is StartMenuView);
    }
}
