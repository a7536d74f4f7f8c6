/*
 * Shows a mission briefing made of an animated background filling the game bounds, an optional
 * animated character and a text window that types out the mission text. Activate must run before
 * Update or Draw, because it creates the text view they use and restarts both animations. Each
 * activation replaces the text view. When the text is finished, CompletedAction is called with
 * this view, or the view deactivates if no action was given.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Sixx.Framework.GDK.Animation;
using Sixx.Framework.GDK.Architecture;
using Sixx.Framework.GDK.Constants;
using Sixx.Framework.GDK.Controls;
using Sixx.Framework.GDK.Controls.Views;
using Sixx.Framework.GDK.Extensions;
using Sixx.Common.Model;

namespace SpaceSomething.Game.Views {
    public class MissionView : View {
        private sealed class Constants {
            /// <summary>
            /// The character portrait sits to the right of the text window.
            /// </summary>
            public static readonly Rectangle CharacterBounds = new Rectangle(321, 84, 117, 108);
            public static readonly Rectangle TextBounds = new Rectangle(19, 74, 285, 129);
        }

        private string _text;

        public MissionView() { }

        public MissionView(
            AnimatedImage backgroundImage,
            AnimatedImage characterImage,
            string text) : this(backgroundImage, characterImage, text, null) { }

        public MissionView(AnimatedImage backgroundImage, string text, Action<MissionView> completedAction) : this(backgroundImage, null, text, completedAction) { }

        public MissionView(
            AnimatedImage backgroundImage,
            AnimatedImage characterImage,
            string text,
            Action<MissionView> completedAction) {
            BackgroundImage = backgroundImage;
            CharacterImage = characterImage;
            Text = text;
            CompletedAction = completedAction;
        }

        /// <summary>
        /// Before Activate there is no text view, so the value is only stored in _text. Afterwards,
        /// reads come from the text view and writes also display the new text at once.
        /// </summary>
        public string Text {
            get => TextView?.Text ?? _text;
            set {
				_text = value;
				TextView?.DisplayText(value);
			}
        }

        public AnimatedImage BackgroundImage { get; set; }
        public AnimatedImage CharacterImage { get; set; }
        public WindowedTextView TextView { get; set; }

        public Action<MissionView> CompletedAction { get; set; }

        private void TextComplete() {
			if (CompletedAction != null) {
				CompletedAction.Invoke(this);
			} else {
                Deactivate();
			}
        }

        public override void Activate() {
            // A new text view is built on each activation from the current Text, with letter and
            // page sounds and a character delay of 1; callers such as BaseView clear the sounds
            // afterwards.
            TextView = new WindowedTextView(
			GlobalObjects.DefaultMenuFont,
			Constants.TextBounds,
			Color.Transparent,
			Color.Black,
			Color.White,
			TextComplete,
			Text) {
                LetterSound = GlobalObjects.Sounds["LetterSound"],
                LetterVolume = 1f,
                PageSound = GlobalObjects.Sounds["MenuSelected"],
                PageVolume = 1f,
                CharacterDelay = 1
            };

			// The animations restart so each activation plays them from the beginning; only the
			// character image may be null.
			CharacterImage?.Restart();
			BackgroundImage.Restart();

            base.Activate();
        }

        public override void Update(GameTime gameTime, IList<KeyType> pressedKeys, IList<KeyType> releasedKeys) {
            BackgroundImage.Tick();
            CharacterImage?.Tick();
            TextView.Update(gameTime, pressedKeys, releasedKeys);
        }

        public override void Draw(SpriteBatch spriteBatch) {
            // Draw Background Image
            BackgroundImage.Draw(spriteBatch, Game.Bounds);

            // Draw Character Image
            CharacterImage?.Draw(spriteBatch, Constants.CharacterBounds);

			//Draw text
            TextView.Draw(spriteBatch);
        }

        public override void Deactivate() {
            base.Deactivate();
        }
    }
}
