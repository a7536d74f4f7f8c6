/*
 * Runs the base hub screen, where a hand pointer steps through a fixed list of four areas and
 * Select acts on the one under it. Each Update re-hooks the embedded mission text view and ticks
 * it with empty key lists, so the briefing animates without taking player input. Draw renders that
 * mission view into a texture and scales it into the first area's hit box. Activate and Update
 * dereference Mission, so the view must be built with the two-argument constructor.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;
using Sixx.Common.Controls;
using Sixx.Framework.GDK.Architecture;
using Sixx.Framework.GDK.Controls.Views;
using Microsoft.Xna.Framework.Audio;
using SpaceSomething.Constants;
using System.Linq;
using Sixx.Framework.GDK.Controls;
using Sixx.Framework.GDK.Constants;
using Sixx.Framework.GDK.Extensions;
using Sixx.Framework.GDK.Adapters;
using Sixx.Common;
using Sixx.Common.Extensions;
using Sixx.Common.Model;
using Sixx.Framework.GDK.Data;
using Rectangle = Microsoft.Xna.Framework.Rectangle;

namespace SpaceSomething.Views;

public class BaseView : View
{
    public BaseView()
    {
    }

    public BaseView(MissionView mission, ZoneView zone)
    {
        Mission = mission;
        Zone = zone;
    }

    static class Constants
    {
        /// <summary>
        /// List order sets the navigation order: Up and Left step back one entry and Right and Down
        /// step forward. Point is where the hand is drawn. Draw reads hitBox only from entry 0.
        /// </summary>
        public static readonly List<(BaseAreaType type, Point point, Rectangle hitBox)> BaseAreaList = new()
        {
            (BaseAreaType.ViewMission, new Point(275, 187), new Rectangle(291, 45, 110, 110)),
            (BaseAreaType.StartMission, new Point(340, 394), new Rectangle(0,0,0,0)),
            (BaseAreaType.ExitGame, new Point(44,420), new Rectangle(0, 0, 0, 0)),
            (BaseAreaType.SaveGame, new Point(37,196), new Rectangle(0, 0, 0, 0))
        };
    }


    private int SelectedBaseAreaIndex { get; set; }
    private MissionView Mission { get; set; }
    private ZoneView Zone { get; set; }
    public BaseAreaType SelectedBaseArea
    {
        get => Constants.BaseAreaList[SelectedBaseAreaIndex].type;
        // An area type that is not in the list maps to index 0.
        set => SelectedBaseAreaIndex = GetBaseAreaIndexByBaseAreaType(value);
    }

    /// <summary>
    /// Linear scan that returns the first matching index, or 0 when there is no match.
    /// </summary>
    private int GetBaseAreaIndexByBaseAreaType(BaseAreaType type)
    {
        var result = 0;

        for (var i = 0; i < Constants.BaseAreaList.Count; i++)
        {
            if (type == Constants.BaseAreaList[i].type)
            {
                result = i;
                break;
            }
        }

        return result;
    }

    /// <summary>
    /// Each time a page finishes, the mission's text is passed to DisplayText again.
    /// </summary>
    private void MissionViewPageComplete(object sender, EventArgs e)
    {
        Mission.TextView.DisplayText(Mission.Text);
    }

    public override void Activate()
    {
        base.Activate();

        // Game and graphics device are supplied before Activate. Sounds are cleared so the
        // embedded preview stays silent.
        Mission.WithGame(Game);
        Mission.WithGraphicsDevice(GraphicsDevice);
        Mission.Activate();
        Mission.TextView.LetterSound = null;
        Mission.TextView.PageSound = null;
        Mission.TextView.PageComplete += MissionViewPageComplete;
    }

    /// <summary>
    /// Restores the hooks that the ViewMission case clears when it opens the mission full-screen.
    /// The missionView argument is not read; the method works on Mission.
    /// </summary>
    public void InitializeMissionView(MissionView missionView)
    {
        Mission.TextView.UnhookPageCompleteEvents();
        Mission.TextView.LetterSound = null;
        Mission.TextView.PageSound = null;
        Mission.TextView.PageComplete += MissionViewPageComplete;
    }

    public override void Update(GameTime gameTime, IList<KeyType> pressedKeys, IList<KeyType> releasedKeys)
    {
        // Runs every frame, so the handler and muted sounds come back once the full-screen mission
        // view has been used and this view updates again.
        InitializeMissionView(Mission);
        // Empty key lists let the mission view animate without reacting to this frame's keys.
        Mission.Update(gameTime, new List<KeyType>(), new List<KeyType>());

        // Processing continues after Deactivate, so the keys below are still handled this frame.
        if (pressedKeys.Contains(KeyType.Menu))
            Deactivate();

        // Example: at index 0, Up gives -1, which wraps to 3 (SaveGame). Up and Down pressed
        // together cancel out.
        if (pressedKeys.Contains(KeyType.Up))
            SelectedBaseAreaIndex -= 1;

        if (pressedKeys.Contains(KeyType.Right))
            SelectedBaseAreaIndex += 1;

        if (pressedKeys.Contains(KeyType.Left))
            SelectedBaseAreaIndex -= 1;

        if (pressedKeys.Contains(KeyType.Down))
            SelectedBaseAreaIndex += 1;

        // Wrap-around runs before Select, so a Select in the same frame as a move reads the
        // wrapped index. Only one step is taken per key per frame, so a single check each way is
        // enough.
        if (SelectedBaseAreaIndex < 0)
            SelectedBaseAreaIndex = Constants.BaseAreaList.Count - 1;
        else if (SelectedBaseAreaIndex >= Constants.BaseAreaList.Count)
            SelectedBaseAreaIndex = 0;

        if (pressedKeys.Contains(KeyType.Select))
        {
            BaseAreaType selectedBaseArea = Constants.BaseAreaList[SelectedBaseAreaIndex].type;
            switch (selectedBaseArea)
            {
                case BaseAreaType.ViewMission:
                    // Handlers are cleared before the mission is shown on its own, so its page
                    // completion does not call back into this view while it is open.
                    Mission.TextView.UnhookPageCompleteEvents();
                    Game.ActiveViews.Add(Mission);
                    break;
                case BaseAreaType.StartMission:
                    // Every active view, this one included, is deactivated before the zone is
                    // pushed.
                    Game.ActiveViews.DeactivateAll();
                    Game.ActiveViews.Add(Zone);
                    break;
                case BaseAreaType.SaveGame:
                    GameSelectionView gameSelectionView = new GameSelectionView(false);
                    gameSelectionView.GameSelected = data =>
                    {
                        // Global state is captured when a slot is picked, not when the menu opens.
                        var gameData = SpaceSomethingGameSaveData.CreateSaveData(GlobalObjects.Hanger, GlobalObjects.GameSettings, GlobalObjects.Points, 0, GlobalObjects.GameState, GlobalObjects.CollectedCrystals, GlobalObjects.LevelShipCounts);
                        gameData.ChangeSlot(data.Slot);
                        Game.SaveGameData(gameData);
                        Game.ShowAlert(new Rectangle(163, 200, 175, 70), $"Game save in slot {data.Slot}!");
                    };
                    Game.ActiveViews.Add(gameSelectionView);
                    break;
                case BaseAreaType.ExitGame:
                    Game.ActiveViews.DeactivateAll();
                    Game.ActiveViews.Add(new StartMenuView());
                    break;
            }
        }

    }

    public override void Draw(SpriteBatch spriteBatch)
    {
        Game.ClearScreen(spriteBatch, Color.Black);
        spriteBatch.Draw(GlobalObjects.GameTextures["BaseViewBackground"], new Vector2(0, 0), null, Color.White);

        // Draws the mission view in the window.
        var mission = Mission.RenderTexture(new Size(500, 500));
        // The mission is rendered at 500x500 and scaled down into the 110x110 ViewMission hit box.
        spriteBatch.Draw(mission, Constants.BaseAreaList[0].hitBox, null, Color.White);

        // Hand
        spriteBatch.Draw(GlobalObjects.GameTextures["HandTexture"], PointAdapter.ToVector2(Constants.BaseAreaList[SelectedBaseAreaIndex].point), null, Color.White, MathHelper.ToRadians(90), new Vector2(8, 0), Vector2.One, SpriteEffects.None, 1f);
    }
}
