/*
 * A screen that shows which zone is complete and, once Select is pressed, replaces every active
 * view with a new start menu.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Sixx.Framework.GDK.Architecture;
using Sixx.Framework.GDK.Constants;

namespace SpaceSomething.Views;

/// <summary>
/// Says that a zone is complete; Select returns to the start menu.
/// </summary>
public class InterstitialView : View
{
    public InterstitialView(int level)
    {
        Level = level;
    }

    private int Level { get; }

    public override void Update(GameTime gameTime, IList<KeyType> pressedKeys, IList<KeyType> releasedKeys)
    {
        if (pressedKeys.Contains(KeyType.Select))
        {
            // Every active view is closed, including this one, so the start menu opens alone. The
            // check uses pressed keys, so holding Select does not repeat it.
            foreach (var view in Game.ActiveViews.Items)
                view.Deactivate();

            Game.ActiveViews.Add(new StartMenuView());
        }
    }

    public override void Draw(SpriteBatch spriteBatch)
    {
        Game.ClearScreen(spriteBatch, Color.Black);
        spriteBatch.DrawString(GlobalObjects.Fonts["MenuFont"], $"ZONE {Level} COMPLETE\n\nPRESS ENTER", new Vector2(150, 200), Color.White);
    }
}
