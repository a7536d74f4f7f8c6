/*
 * Runs the base screen, a menu of areas the player cycles through with the arrow keys, marked by a
 * hand cursor. Enter opens the mission briefing, starts the zone or leaves. The mission view keeps
 * running in the background with its sounds off, restarting its text whenever a page completes,
 * and is drawn scaled into a small preview panel. Activate must run before Update or Draw, because
 * it activates the mission view that creates the text view both of them use.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Sixx.Framework.GDK.Adapters;
using Sixx.Framework.GDK.Constants;
using Sixx.Framework.GDK.Controls;
using Sixx.Framework.GDK.Architecture;
using SpaceSomething.Game.Constants;
using SpaceSomething.Views;
using Sixx.Common.Model;

namespace SpaceSomething.Game {
    public class BaseView : View {
        public BaseView() { }

        public BaseView( MissionView mission, ZoneView zone) {
            Mission = mission;
            Zone = zone;
        }


        private sealed class Constants {
            /// <summary>
            /// Each entry is (area, cursor point, preview rectangle). List order is the navigation
            /// order, so moving down from ViewMission reaches StartMission. Only the first entry's
            /// rectangle is drawn.
            /// </summary>
            public static readonly List<(BaseAreaType, Point, Rectangle)> BaseAreaList = new List<(BaseAreaType, Point, Rectangle)>() {
                (BaseAreaType.ViewMission, new Point(275, 187), new Rectangle(291, 45, 110, 110)),
                (BaseAreaType.StartMission, new Point(340, 394), new Rectangle(0, 0, 0, 0)),
                (BaseAreaType.ExitGame, new Point(44, 420), new Rectangle(0, 0, 0, 0)),
                (BaseAreaType.SaveGame, new Point(37, 196), new Rectangle(0, 0, 0, 0))
            };
        }

        private int SelectedBaseAreaIndex { get; set; }

        private MissionView Mission { get; set; }
        private ZoneView Zone { get; set; }

        public BaseAreaType SelectedBaseArea {
            get => Constants.BaseAreaList[SelectedBaseAreaIndex].Item1;
            set => SelectedBaseAreaIndex = GetBaseAreaIndexByBaseAreaType(value);
        }

        /// <summary>
        /// Linear search; a type not in the list, such as None, gives index 0, which selects
        /// ViewMission.
        /// </summary>
        private int GetBaseAreaIndexByBaseAreaType(BaseAreaType type) {
            var index = 0;

            for (var i = 0; i < Constants.BaseAreaList.Count; i++) {
                if (type == Constants.BaseAreaList[i].Item1) {
                    index = i;
                    break;
                }
            }

            return index;
        }

        /// <summary>
        /// Restarts the mission text from the beginning whenever the text view reports a finished
        /// page, so the preview keeps looping.
        /// </summary>
        private void MissionViewPageComplete(object sender, EventArgs e)
        {
            Mission.TextView.DisplayText(Mission.Text);
        }

        public override void Activate() {
            base.Activate();

            // Game is handed over before Mission.Activate. Sounds are cleared only afterwards,
            // because MissionView.Activate builds a new TextView that has sounds set.
            Mission.WithGame(Game);

            Mission.Activate();

            Mission.TextView.LetterSound = null;
            Mission.TextView.PageSound = null;
            Mission.TextView.PageComplete += MissionViewPageComplete;
        }

        /// <summary>
        /// Called every frame from Update, so a TextView replaced by a later MissionView.Activate
        /// is silenced and wired to MissionViewPageComplete again.
        /// </summary>
        public void InitializeMissionView(MissionView missionView) {
            Mission.TextView.UnhookPageCompleteEvents();
            Mission.TextView.LetterSound = null;
            Mission.TextView.PageSound = null;
            Mission.TextView.PageComplete += MissionViewPageComplete;
        }

        public override void Update(GameTime gameTime, IList<KeyType> pressedKeys, IList<KeyType> releasedKeys) {
            InitializeMissionView(Mission);
            // Empty key lists let the preview animate and type text without reacting to the
            // player's keys.
            Mission.Update(gameTime, new List<KeyType>(), new List<KeyType>());

            if (pressedKeys.Contains(KeyType.Deactivate)) {
                Deactivate();
            }

            // Up and Left both step back and Down and Right step forward, so opposite keys in one
            // frame cancel out.
            if (pressedKeys.Contains(KeyType.MoveUp)) {
                SelectedBaseAreaIndex--;
            }

            if (pressedKeys.Contains(KeyType.MoveDown)) {
                SelectedBaseAreaIndex++;
            }

            if (pressedKeys.Contains(KeyType.MoveLeft)) {
                SelectedBaseAreaIndex--;
            }

            if (pressedKeys.Contains(KeyType.MoveRight)) {
                SelectedBaseAreaIndex++;
            }

            // Wraps the index: from 0, MoveUp gives -1, which becomes 3 (SaveGame); from 3,
            // MoveDown gives 4, which becomes 0.
            if (SelectedBaseAreaIndex < 0) {
                SelectedBaseAreaIndex = Constants.BaseAreaList.Count - 1;
            } else if (SelectedBaseAreaIndex >= Constants.BaseAreaList.Count) {
                SelectedBaseAreaIndex = 0;
            }

            if (pressedKeys.Contains(KeyType.Enter)) {
                var selectedArea = Constants.BaseAreaList[SelectedBaseAreaIndex].Item1;

                switch (selectedArea) {
                    case BaseAreaType.ViewMission:
                        // The mission view is added as its own active view while this screen stays
                        // active.
                        Mission.TextView.UnhookPageCompleteEvents();
                        Game.ActiveViews.Add(Mission);
                        break;
                    case BaseAreaType.StartMission:
                        Game.ActiveViews.Add(Zone);
                        Deactivate();
                        break;
                    case BaseAreaType.ExitGame:
                        Deactivate();
                        break;
                }
            }
        }

        public override void Draw(SpriteBatch spriteBatch) {
            Game.ClearScreen(spriteBatch, Color.Black);

            spriteBatch.Draw(GlobalObjects.GameTextures[GUIImageNames.BaseViewBackground], new Vector2(0, 0), null, Color.White);

            // Renders the mission at 500x500 and scales it into the 110x110 ViewMission rectangle.
            var missionHud = Mission.RenderTexture(new Size(500, 500));
            spriteBatch.Draw(missionHud, Constants.BaseAreaList[0].Item3, null, Color.White);

            // Hand cursor at the selected area's point, rotated 90 degrees about origin (8, 0), at
            // layer depth 1.
            spriteBatch.Draw(
                GlobalObjects.GameTextures["HandTexture"],
                Constants.BaseAreaList[SelectedBaseAreaIndex].Item2.ToVector2(),
                null,
                Color.White,
                MathHelper.ToRadians(90),
                new Vector2(8, 0),
                Vector2.One,
                SpriteEffects.None,
                1f);
        }
    }
}
