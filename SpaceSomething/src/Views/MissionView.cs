/*
 * Shows a mission briefing screen with an animated background over the game bounds, an optional
 * animated character portrait, and a text window that types the briefing out letter by letter with
 * sounds. The text is kept on the view until Activate builds the text window from it. After that,
 * Text reads and writes through the window. When the window reports it has finished, the view
 * either hands itself to the completion callback or deactivates itself. Update and Draw skip the
 * text window until Activate has run.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Sixx.Framework.GDK.Animation;
using Sixx.Framework.GDK.Architecture;
using Sixx.Framework.GDK.Constants;
using Sixx.Framework.GDK.Controls.Views;
using System;
using System.Collections.Generic;

namespace SpaceSomething.Views
{
    public class MissionView : View
    {
        private string _text;

        public MissionView()
            : base()
        {
        }

        public MissionView(AnimatedImage backgroundImage, AnimatedImage characterImage, string text)
            : this(backgroundImage, characterImage, text, null)
        {
        }

        public MissionView(AnimatedImage backgroundImage, string text, Action<MissionView> completedAction)
            : this(backgroundImage, null, text, completedAction)
        {
        }

        /// <summary>
        /// BackgroundImage must be non-null before Activate, Update or Draw, since all three use it
        /// unconditionally. CharacterImage may be null, and then no portrait is restarted, ticked
        /// or drawn.
        /// </summary>
        public MissionView(AnimatedImage backgroundImage, AnimatedImage characterImage, string text, Action<MissionView> completedAction)
            : this()
        {
            this.BackgroundImage = backgroundImage;
            this.CharacterImage = characterImage;
            this.Text = text;
            this.CompletedAction = completedAction;
        }

        public string Text
        {
            get
            {
                // TextView is null before Activate, so the getter falls back to the stored field.
                return this.TextView?.Text ?? this._text;
            }
            set
            {
                // The value is also stored here because the next Activate builds a fresh text
                // window from this.Text.
                this._text = value;
                this.TextView?.DisplayText(value);
            }
        }

        public AnimatedImage BackgroundImage { get; set; }

        public AnimatedImage CharacterImage { get; set; }

        public WindowedTextView TextView { get; set; }

        public Action<MissionView> CompletedAction { get; set; }

        /// <summary>
        /// The text window calls this once its text has been shown. A supplied callback replaces
        /// the default, so the view stays active unless that callback deactivates it.
        /// </summary>
        private void TextComplete()
        {
            if (this.CompletedAction != null)
                this.CompletedAction(this);
            else
                this.Deactivate();
        }

        public override void Activate()
        {
            // Each activation builds a new text window, so typing restarts from the first
            // character every time the view is shown.
            this.TextView = new WindowedTextView(GlobalObjects.DefaultMenuFont, Constants.TextBounds, Color.Transparent, Color.Black, Color.White, this.TextComplete, this.Text);
            this.TextView.LetterSound = GlobalObjects.Sounds["LetterSound"];
            this.TextView.LetterVolume = 1.0f;
            this.TextView.PageSound = GlobalObjects.Sounds["MenuSelected"];
            this.TextView.PageVolume = 1.0f;
            this.TextView.CharacterDelay = 1;

            if (this.CharacterImage != null)
                this.CharacterImage.Restart();

            this.BackgroundImage.Restart();

            base.Activate();
        }

        public override void Update(GameTime gameTime, IList<KeyType> pressedKeys, IList<KeyType> releasedKeys)
        {
            this.BackgroundImage.Tick();

            if (this.CharacterImage != null)
            {
                this.CharacterImage.Tick();
            }

            if (this.TextView != null)
            {
                this.TextView.Update(gameTime, pressedKeys, releasedKeys);
            }
        }

        public override void Draw(SpriteBatch spriteBatch)
        {
            this.BackgroundImage.Draw(spriteBatch, this.Game.Bounds);

            if (this.CharacterImage != null)
            {
                this.CharacterImage.Draw(spriteBatch, Constants.CharacterBounds);
            }

            if (this.TextView != null)
            {
                this.TextView.Draw(spriteBatch);
            }
        }

        public override void Deactivate()
        {
            base.Deactivate();
        }

        /// <summary>
        /// Fixed screen rectangles, in pixels, for the portrait and the text window.
        /// </summary>
        private sealed class Constants
        {
            public static readonly Rectangle CharacterBounds = new Rectangle(321, 84, 117, 108);
            public static readonly Rectangle TextBounds = new Rectangle(19, 74, 285, 129);
        }
    }
}
