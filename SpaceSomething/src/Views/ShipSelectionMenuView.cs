/*
 * Ship picker with a vertical menu listing each selectable ship by its upper-cased name. Beside
 * the menu it shows a live preview of the highlighted ship over a star field, its wrapped
 * description, and a row of coloured dots for each stat. Update compares the menu's selected index
 * with the previewed one and swaps the preview ship when they differ, then ticks ships,
 * projectiles and stars. Draw paints a black background, then stars, projectiles and ships, then
 * the menu and the text panels. Choosing a ship passes it and its index to a callback, and
 * cancelling calls an optional callback; both then deactivate the view.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Sixx.Common.Constants;
using Sixx.Common.Controls;
using Sixx.Common.Extensions;
using Sixx.Framework.GDK.Constants;
using Sixx.Framework.GDK.Controls.Views;
using SpaceSomething.Interfaces;
using System;
using System.Collections;
using System.Collections.Generic;

namespace SpaceSomething.Views
{
    public class ShipSelectionMenuView : SelectionView, IStarContainer
    {
        #region Constructors

        public ShipSelectionMenuView(IList<Ship> selectableShips, Action<Ship, int> shipSelectedCallback)
            : this(selectableShips, shipSelectedCallback, null)
        {
        }

        /// <summary>
        /// selectableShips must hold at least one ship, because option 0 is highlighted and index 0
        /// seeds the preview.
        /// </summary>
        public ShipSelectionMenuView(IList<Ship> selectableShips, Action<Ship, int> shipSelectedCallback, Action menuCancelledCallback)
            : base(Defaults.Font, Defaults.Bounds, Defaults.TextColor, Defaults.SelectedTextColor)
        {
            this.Orientation = Orientation.Vertical;

            this.SelectableShips = selectableShips;
            this.ShipSelectedCallback = shipSelectedCallback;
            this.MenuCancelledCallback = menuCancelledCallback;

            this.MenuChangeSound = GlobalObjects.Sounds["MenuChange"];
            this.MenuSelectedSound = GlobalObjects.Sounds["MenuSelected"];
            MenuOptions options = MenuOptions.Empty;

            foreach (Ship ship in selectableShips)
            {
                options.Add(new MenuOption(ship.ShipName.ToUpperInvariant(), true, this.Menu_ShipSelected));
            }

            this.Menu = new Menu("Select  A  Ship", options, this.Menu_Cancelled);
            this.Menu.Options[0].IsSelected = true;

            this.SelectedShipIndex = 0;

            this.Ships = new List<Ship>();
            this.Stars = new List<Star>();
            // With StarWait at 0, Next(0, 0) returns 0, so NextStar starts at 0 and Update spawns
            // a star on every frame.
            this.StarWait = 0;
            this.NextStar = GlobalObjects.Rand.Next(0, this.StarWait);
            this.Projectiles = new List<Projectile>();
            this.Rand = new System.Random();

            this.SpacerLength = this.Font.MeasureString("      ").X;
        }

        #endregion Constructors

        #region Properties

        /// <summary>
        /// Same order as the menu options, so the menu's selected index also indexes this list.
        /// </summary>
        private IList<Ship> SelectableShips { get; set; }

        /// <summary>
        /// Index of the ship being previewed, checked against the menu's selection on each Update
        /// to detect a change.
        /// </summary>
        private int SelectedShipIndex { get; set; }

        private System.Random Rand { get; set; }

        private int NextStar { get; set; }

        private int StarWait { get; set; }

        private Action<Ship, int> ShipSelectedCallback { get; set; }

        private Action MenuCancelledCallback { get; set; }

        protected List<Projectile> Projectiles { get; set; }

        public IList<Star> Stars { get; set; }

        /// <summary>
        /// Holds the single preview ship while the menu is open.
        /// </summary>
        public List<Ship> Ships { get; set; }

        #endregion Properties

        #region Events

        private void Menu_ShipSelected(object sender, EventArgs e)
        {
            if (this.ShipSelectedCallback != null)
            {
                Ship selectedShip = this.SelectableShips[this.Menu.SelectedIndex];
                // Clears the shots the ship fired while it was being previewed, so it reaches the
                // callback with none left over.
                selectedShip.Projectiles.Clear();
                this.ShipSelectedCallback(selectedShip, this.Menu.SelectedIndex);
            }

            this.Deactivate();
        }

        public void Menu_Cancelled(object sender, EventArgs e)
        {
            if (this.MenuCancelledCallback != null)
            {
                this.MenuCancelledCallback();
            }

            this.Deactivate();
        }

        #endregion Events

        #region IView Methods

        public override void Activate()
        {
            base.Activate();
        }

        public override void Update(GameTime gameTime, IList<KeyType> pressedKeys, IList<KeyType> releasedKeys)
        {
            base.Update(gameTime, pressedKeys, releasedKeys);

            // Both indexes start at 0, so the Ships.Count check is what builds the preview on the
            // first Update.
            if (this.SelectedShipIndex != this.Menu.SelectedIndex || this.Ships.Count == 0)
            {
                this.SelectedShipIndex = this.Menu.SelectedIndex;

                // The previous preview's projectiles are cleared so its shots do not stay once
                // another ship is shown.
                foreach (Ship oldShip in this.Ships)
                {
                    oldShip.Projectiles.Clear();
                }
                this.Ships.Clear();

                Ship ship = this.SelectableShips[this.SelectedShipIndex];
                ship.IsPlayer = false;
                this.Ships.Add(ship);
                this.Ships[0].Position = new Point(320, 120);
            }

            foreach (Ship ship in this.Ships)
            {
                ship.Tick(pressedKeys, releasedKeys);
            }

            // Looping from the end keeps the loop valid if a Tick removes its own item.
            for (int i = this.Projectiles.Count - 1; i >= 0; i--)
            {
                this.Projectiles[i].Tick();
            }

            // NextStar counts down by one each frame. At zero a star is spawned and a new random
            // wait from 0 up to, but not including, StarWait is drawn.
            if (--this.NextStar <= 0)
            {
                Star star = new Star();
                star.WithContainer(this);
                this.Stars.Add(star);
                this.NextStar = Rand.Next(0, this.StarWait);
            }

            for (int i = this.Stars.Count - 1; i >= 0; i--)
            {
                this.Stars[i].Tick();
            }
        }

        public override void Draw(SpriteBatch spriteBatch)
        {
            spriteBatch.Draw(GlobalObjects.MiscTextures["Dot"], this.Bounds, Color.Black);

            for (int i = this.Stars.Count - 1; i >= 0; i--)
            {
                this.Stars[i].Draw(spriteBatch);
            }

            foreach (Projectile projectile in this.Projectiles)
            {
                projectile.Draw(spriteBatch);
            }

            for (int i = this.Ships.Count - 1; i >= 0; i--)
            {
                this.Ships[i].Draw(spriteBatch);
            }

            this.SelectableShips[this.SelectedShipIndex].Draw(spriteBatch);

            base.Draw(spriteBatch);

            Vector2 location = new Vector2(15.0f, 55.0f);
            spriteBatch.DrawString(this.Font, "Ship Description:  ", location, Defaults.TitleColor);
            Vector2 stringMeasure = this.Font.MeasureString("Ship Description:  ");

            // Wrap width in pixels. A row is cut once its prefix measures more than 439, which is
            // 31 less than this.
            int maxWidth = 470;

            List<string> descriptionRows = new List<string>();

            if (this.Font.MeasureString(this.SelectableShips[this.SelectedShipIndex].ShipDescription).X > maxWidth)
            {
                string description = this.SelectableShips[this.SelectedShipIndex].ShipDescription;

                // Each pass grows a prefix one character at a time until its width exceeds 439
                // pixels or it covers the rest of the text. That prefix becomes a row and wrapping
                // continues on the remainder. For example, if 60 characters measure 436 and 61
                // measure 442, the row is the first 61 characters. Only width is checked, so words
                // can split mid-word.
                do
                {
                    int length = 0;
                    int measuredLength;
                    do
                    {
                        length++;
                        measuredLength = (int)this.Font.MeasureString(description.Remove(length, description.Length - length)).X;
                    }
                    while (length < description.Length && measuredLength <= maxWidth - 31);

                    if (length < description.Length)
                    {
                        descriptionRows.Add(description.Remove(length));
                        description = description.Remove(0, length);
                    }
                    else
                    {
                        descriptionRows.Add(description);
                        description = "";
                    }

                    if (length == 0)
                        break;
                }
                while (!string.IsNullOrEmpty(description));
            }
            else
            {
                descriptionRows.Add(this.SelectableShips[this.SelectedShipIndex].ShipDescription);
            }

            // Row i is drawn i+1 line heights below the heading and indented 15 pixels, so row 0
            // sits directly under it.
            for (int i = 0; i < descriptionRows.Count; i++)
            {
                spriteBatch.DrawString(this.Font, descriptionRows[i], new Vector2(location.X + 15.0f, location.Y + (i + 1) * stringMeasure.Y), this.SelectedTextColor);
            }

            // The stats heading goes one line below the last description row plus 3 pixels, and
            // subtracting 15 returns it to the heading's column.
            Vector2 updatedLocation = new Vector2(location.X + 15.0f, location.Y + (descriptionRows.Count + 1) * stringMeasure.Y + 3.0f);
            spriteBatch.DrawString(this.Font, "Ship Stats:  ", updatedLocation - new Vector2(15.0f, 0.0f), Defaults.TitleColor);

            // Dot colour by rank: 0 black, 1 dark red, 2 dark yellow, 3 grey, 4 green, 5 navy.
            // Ranks are clamped to 0–5 before lookup.
            List<Color> colorRanks = new List<Color>() { Color.Black, new Color(127, 0, 0), new Color(127, 127, 0), new Color(127, 127, 127), new Color(0, 127, 0), new Color(0, 0, 127) };

            int verticalSpacing = (int)this.Font.MeasureString(" ").Y;
            // Bars start past the width of "Cannon Power:  ". Each stat name is right-aligned
            // against them by subtracting its own width plus 10 pixels.
            Vector2 statBarLocation = updatedLocation + new Vector2(15.0f, verticalSpacing) + new Vector2(this.Font.MeasureString("Cannon Power:  ").X, 0.0f);
            List<int> statRanks = this.SelectableShips[this.SelectedShipIndex].GetStatRanks();
            for (int i = 0; i < Ship.StatNames.Count; i++)
            {
                Vector2 statNameLocation = new Vector2(statBarLocation.X - this.Font.MeasureString(Ship.StatNames[i]).X - 10.0f, statBarLocation.Y);
                spriteBatch.DrawString(this.Font, Ship.StatNames[i] + ":  ", statNameLocation + new Vector2(0.0f, verticalSpacing * i), this.SelectedTextColor);
                // A stat of rank 3 draws three grey dots 12 pixels apart, 5 pixels below the top
                // of its name's line.
                for (int j = 0; j < statRanks[i]; j++)
                {
                    spriteBatch.Draw(GlobalObjects.MiscTextures["StatDot"], statBarLocation + new Vector2(12 * j, verticalSpacing * i + 5), colorRanks[System.Math.Clamp(statRanks[i], 0, 5)]);
                }
            }

            base.Draw(spriteBatch);
        }

        /// <summary>
        /// Deactivation here only clears IsActive.
        /// </summary>
        public override void Deactivate()
        {
            this.IsActive = false;
        }

        /// <summary>
        /// Shared styling for the view. The font is read from the global font table when this class
        /// is first used.
        /// </summary>
        private sealed class Defaults
        {
            public static Color TitleColor = Color.Gold;

            public static Color TextColor = Color.DarkGray;

            public static Color SelectedTextColor = new Color(75, 0, 150);

            public static Rectangle Bounds = new Rectangle(10, 0, 490, 500);

            public static SpriteFont Font = GlobalObjects.Fonts["SmallMenuFont"];
        }
        #endregion IView Methods
    }
}
