/*
 * Shows a game-over menu with two options: one returns to a new start menu and the other exits the
 * game. The first option is selected at construction. Returning deactivates each view in
 * Game.ActiveViews before adding the start menu.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Sixx.Common.Controls;
using Sixx.Framework.GDK.Architecture;
using Sixx.Framework.GDK.Controls.Views;

namespace SpaceSomething.Views;

public class GameOverView : SelectionView
{
    public GameOverView() : this(GlobalObjects.Fonts["MenuFont"], new Rectangle(150, 150, 250, 0), Color.DarkGray, new Color(75, 0, 150))
    {

    }

    private GameOverView(SpriteFont font, Rectangle bounds, Color textColor, Color selectedTextColor)
        : base(font, bounds, textColor, selectedTextColor)
    {
        var options = MenuOptions.Empty;

        options.Add(new MenuOption("MAIN MENU", true, Menu_QuitSelected));
        options.Add(new MenuOption("EXIT", true, Menu_ExitSelected));

        // The trailing newline separates the title from the options.
        Menu = new Menu("GAME OVER\n", options);

        // MAIN MENU starts highlighted, so pressing Select straight away returns to the start
        // menu.
        Menu.Options[0].IsSelected = true;
    }

    protected void Menu_QuitSelected(object sender, EventArgs e)
    {
        // Deactivate all active views
        foreach (var view in Game.ActiveViews.Items)
            view.Deactivate();

        // Add the start menu back
        Game.ActiveViews.Add(new StartMenuView());
    }

    protected void Menu_ExitSelected(object sender, EventArgs e)
    {
        // Ends the game without deactivating any views.
        Game.Exit();
    }

    public override void Activate()
    {
        base.Activate();
    }

    public override void Deactivate()
    {
        base.Deactivate();
    }
}
