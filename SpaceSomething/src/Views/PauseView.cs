/*
 * Pause menu with CONTINUE and QUIT GAME options in a fixed rectangle, with the highlighted option
 * drawn in purple. Activating it pauses the music player when music is enabled. Deactivating it
 * runs the close callback and resumes music under the same setting. Continue only deactivates this
 * view, while Quit deactivates every active view and then adds a new start menu.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Media;
using Sixx.Common.Controls;
using Sixx.Framework.GDK.Architecture;
using Sixx.Framework.GDK.Constants;
using Sixx.Framework.GDK.Controls.Views;
using System;
using System.Collections;
using System.Collections.Generic;

namespace SpaceSomething.Views
{
    public class PauseView : SelectionView
    {
        public PauseView(Action closeAction)
            : this(GlobalObjects.Fonts["MenuFont"], new Rectangle(150, 150, 250, 0), Color.DarkGray, new Color(75, 0, 150))
        {
            this.CloseAction = closeAction;
        }

        private PauseView(SpriteFont font, Rectangle bounds, Color textColor, Color selectedTextColor)
            : base(font, bounds, textColor, selectedTextColor)
        {
            MenuOptions options = MenuOptions.Empty;
            options.Add(new MenuOption("CONTINUE", true, this.Menu_ContinueSelected));
            options.Add(new MenuOption("QUIT GAME", true, this.Menu_QuitSelected));

            this.Menu = new Menu("PAUSED\n", options);
            // The cursor starts on CONTINUE.
            this.Menu.Options[0].IsSelected = true;
        }

        private Action CloseAction { get; set; }

        protected void Menu_ContinueSelected(object sender, EventArgs e)
        {
            this.Deactivate();
        }

        protected void Menu_QuitSelected(object sender, EventArgs e)
        {
            // This view is one of the active views, so its own Deactivate also runs here. That
            // invokes CloseAction and resumes music before the start menu is added.
            foreach (IView view in this.Game.ActiveViews.Items)
            {
                view.Deactivate();
            }

            this.Game.ActiveViews.Add(new StartMenuView());
        }

        public override void Activate()
        {
            if (GlobalObjects.GameSettings.IsMusicOn)
                MediaPlayer.Pause();

            base.Activate();
        }

        public override void Update(GameTime gameTime, IList<KeyType> pressedKeys, IList<KeyType> releasedKeys)
        {
            base.Update(gameTime, pressedKeys, releasedKeys);
        }

        public override void Draw(SpriteBatch spriteBatch)
        {
            base.Draw(spriteBatch);
        }

        public override void Deactivate()
        {
            if (this.CloseAction != null)
                this.CloseAction();

            if (GlobalObjects.GameSettings.IsMusicOn)
                MediaPlayer.Resume();

            base.Deactivate();
        }
    }
}
