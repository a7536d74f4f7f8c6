/*
 * Runs one play zone of a top-down shooter: it spawns enemy ships from a per-type quota, moves and
 * collides every ship, shot, star and pickup each frame, and draws the field with a status bar on
 * top. Update does nearly all the work and runs in a fixed order: pause check, scoring and enemy
 * spawning, ship-to-ship and shot collisions, removal of dead enemies with rewards, the game-over
 * check, and then the ticks of ships, shots, stars and items. The player ship sits at index 0 of
 * the ship list and the loops rely on that. Game-wide state goes through GlobalObjects: the random
 * source, the score, fonts, textures, and string flags that turn tutorial popups on and record
 * shield and damage events for the zone. When the quota is used up and the field is empty, or the
 * player's life runs out, the zone calls the supplied callback or pushes its default follow-up
 * view, then deactivates itself.
 */
namespace SpaceSomething.Views
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Graphics;
    using Microsoft.Xna.Framework.Media;
    using Sixx.Common.Constants;
    using Sixx.Common.Extensions;
    using Sixx.Framework.GDK.Adapters;
    using Sixx.Framework.GDK.Architecture;
    using Sixx.Framework.GDK.Constants;
    using Sixx.Framework.GDK.Controls;
    using Sixx.Framework.GDK.Controls.Views;
    using Sixx.Framework.GDK.Extensions;
    using SpaceSomething.Interfaces;
    /// <summary>
    /// Besides being a view, the zone acts as the container for the stars and items it spawns, and
    /// as the shooter recorded on projectiles left behind by destroyed enemies; its IsPlayer is
    /// false, so those leftover shots do not count as the player's.
    /// </summary>
    public class ZoneView : View, IItemContainer, IStarContainer, IShooter
    {
        /// <summary>
        /// Testing constructor: no enemy quota, level 0 and testing mode, so no enemies spawn,
        /// nothing is scored, and every ship answers the keys.
        /// </summary>
        public ZoneView(Ship playerShip)
            : this(playerShip, new Dictionary<Ship.ShipType, int>(), 0, true, 5, null, null)
        {
        }

        /// <summary>
        /// Normal game constructor with at most five enemies on screen and no callbacks, so the
        /// built-in interstitial and game-over views are used.
        /// </summary>
        public ZoneView(Ship playerShip, Dictionary<Ship.ShipType, int> occupants, int level)
            : this(playerShip, occupants, level, false, 5, null, null)
        {
        }

        public ZoneView(Ship playerShip, Dictionary<Ship.ShipType, int> occupants, int level, bool isTesting, int maximumEnemiesOnScreen, Action<ZoneView>? zoneCompleteAction, Action<ZoneView>? gameOverAction)
        {
            // The player ship must be the first entry; the collision, hit and death loops all
            // start at index 1 to skip it.
            this.Ships = new List<Ship>();
            this.Ships.Add(playerShip);

            this.PlayerShip = playerShip;

            this.Stars = new List<Star>();
            this.Items = new List<Item>();
            this.StarWait = 0;
            // StarWait starts at 0 and nothing in this class raises it, so NextStar is always
            // drawn with that same upper bound, here and after every star.
            this.NextStar = GlobalObjects.Rand.Next(0, this.StarWait);

            this.Projectiles = new List<Projectile>();
            this.Rand = new Random();

            this.Occupants = occupants;
            this.Level = level;

            this.IsTesting = isTesting;
            this.ZoneCompleteAction = zoneCompleteAction;
            this.GameOverAction = gameOverAction;

            this.EnemyWait = 5;
            // With EnemyWait at 5, System.Random gives a first spawn delay of 0 to 4 frames.
            this.NextEnemy = this.Rand.Next(0, this.EnemyWait);

            // Keeps the zone updating while a toast sits on top of it; pausing clears this and the
            // pause view's callback sets it back.
            this.UpdateWhenNotFront = true;
            this.QueueKeyPressesWhenNotFront = true;

            // Frames counted before the one-time tutorial popup; see the countdown in Update.
            this.InformationalPopupWait = 20;
            this.NextInformationalPopup = this.InformationalPopupWait;
            this.IsInformationalPopupShowing = false;

            this.MaximumEnemiesOnScreen = maximumEnemiesOnScreen;

            // Keyboard and gamepad map to the same actions: WASD or the D-pad to move, arrows or
            // the face buttons to shoot, Space or the right trigger to shield, Escape or Start to
            // pause.
            this.ControlScheme = new ControlScheme
            {
                { Key.W, KeyType.MoveUp },
                { Key.A, KeyType.MoveLeft },
                { Key.S, KeyType.MoveDown },
                { Key.D, KeyType.MoveRight },
                { Key.Up, KeyType.ShootUp },
                { Key.Down, KeyType.ShootDown },
                { Key.Left, KeyType.ShootLeft },
                { Key.Right, KeyType.ShootRight },
                { Key.Escape, KeyType.Pause },
                { Key.Space, KeyType.Shield },
                { Key.DPadUp, KeyType.MoveUp },
                { Key.DPadLeft, KeyType.MoveLeft },
                { Key.DPadDown, KeyType.MoveDown },
                { Key.DPadRight, KeyType.MoveRight },
                { Key.ButtonY, KeyType.ShootUp },
                { Key.ButtonA, KeyType.ShootDown },
                { Key.ButtonX, KeyType.ShootLeft },
                { Key.ButtonB, KeyType.ShootRight },
                { Key.ButtonStart, KeyType.Pause },
                { Key.RightTrigger, KeyType.Shield },
            };
        }

        private bool IsTesting { get; set; }

        private Random Rand { get; set; }

        private int NextStar { get; set; }

        private int StarWait { get; set; }

        private int EnemyWait { get; set; }

        private int NextEnemy { get; set; }

        private List<Ship> Ships { get; set; }

        /// <summary>
        /// Enemies still to spawn, per ship type; spawning lowers these counts and the zone ends
        /// only after they reach zero.
        /// </summary>
        private Dictionary<Ship.ShipType, int> Occupants { get; set; }

        private int Level { get; set; }

        private Action<ZoneView>? ZoneCompleteAction { get; set; }

        private Action<ZoneView>? GameOverAction { get; set; }

        private int InformationalPopupWait { get; set; }

        private int NextInformationalPopup { get; set; }

        private bool IsInformationalPopupShowing { get; set; }

        /// <summary>
        /// The limit counts enemies only: the spawn check compares it with a list that also holds
        /// the player.
        /// </summary>
        private int MaximumEnemiesOnScreen { get; set; }

        /// <summary>
        /// Null until the first tutorial popup is shown; the popup countdown and both exits of the
        /// zone check it.
        /// </summary>
        private ToastView ActiveToastView { get; set; }

        public bool IsPlayer => false;

        public IList<Star> Stars { get; set; }

        public IList<Projectile> Projectiles { get; set; }

        public IList<Item> Items { get; set; }

        public Ship PlayerShip { get; set; }

        /// <summary>
        /// Gets the zone ready to play: it stops any music and resets the player ship. The ship is
        /// centred horizontally and placed 25 pixels above the bottom of the screen. The three
        /// event flags for this zone are cleared to "no".
        /// </summary>
        public override void Activate()
        {
            MediaPlayer.Stop();

            this.IsActive = true;

            if (this.PlayerShip != null)
            {
                this.PlayerShip.ResetState();
                this.PlayerShip.Position = new Point((this.Game.ScreenWidth - this.PlayerShip.Width) / 2, this.Game.ScreenHeight - this.PlayerShip.Height - 25);
            }

            GlobalObjects.Flags["PlayerActivatedShield"] = "no";
            GlobalObjects.Flags["PlayerTookDamage"] = "no";
            GlobalObjects.Flags["PlayerUsedShield"] = "no";
        }

        public override void Update(GameTime gameTime, IList<KeyType> pressedKeys, IList<KeyType> releasedKeys)
        {
            // Pausing only opens a pause view over the zone and returns, so nothing else moves
            // this frame. The ship's state is reset first, so held input is not carried through
            // the pause.
            if (pressedKeys.Contains(KeyType.Pause))
            {
                this.UpdateWhenNotFront = false;
                this.PlayerShip.ResetState();

                this.Game.ActiveViews.Add(new PauseView(() =>
                {
                    this.UpdateWhenNotFront = true;
                }));

                return;
            }

            if (!this.IsTesting)
            {
                // Outside testing, the score rises by one point for every frame played.
                GlobalObjects.Points++;

                // The count includes the player, so with a limit of 5 a spawn happens only while 4
                // or fewer enemies are present, which caps enemies at 5.
                if (this.Ships.Count <= this.MaximumEnemiesOnScreen)
                {
                    if (--this.NextEnemy <= 0)
                    {
                        // While any quota is left, an expired timer spawns an enemy. Otherwise it
                        // is the moment to check whether the zone is done.
                        if (this.Occupants.Select(kvp => kvp.Value).Sum() > 0)
                        {
                            // Only types with a remaining count are eligible, so the random pick
                            // never draws an exhausted type and the count taken below never goes
                            // below zero.
                            var eligibleTypes = this.Occupants.Where(t => t.Value > 0).Select(t => t.Key).ToList();

                            // The type is picked uniformly among types that still have quota, not
                            // weighted by how many remain: with Rock 5 and Drone 1 each has half
                            // the chance.
                            var newShip = Ship.GetEnemyShip(eligibleTypes[GlobalObjects.Rand.Next(0, eligibleTypes.Count)]);
                            // Zone enemies get a fifth of their normal life, using integer
                            // division (100 becomes 20). Setting Life afterwards makes them start
                            // at that reduced full value.
                            newShip.MaxLife /= 5;

                            this.Occupants[newShip.Type] -= 1;
                            newShip.Life = newShip.MaxLife;

                            this.Ships.Add(newShip);
                        }
                        else
                        {
                            // The zone completes only when the quota is empty, just the player is
                            // left and no item is still on the field. This is checked only when
                            // the spawn timer runs out, so completion can lag a few frames behind
                            // the last kill.
                            if (this.Ships.Count == 1 && this.Items.Count == 0 && this.Ships[0].IsPlayer)
                            {
                                if (this.ZoneCompleteAction != null)
                                {
                                    this.ZoneCompleteAction.Invoke(this);
                                }
                                else
                                {
                                    var interstitialView = new InterstitialView(this.Level);
                                    this.Game.ActiveViews.Add(interstitialView);
                                }

                                // The toast is closed along with the zone so it does not stay over
                                // the next view.
                                this.ActiveToastView?.Deactivate();
                                this.Deactivate();
                            }
                        }

                        // The spawn timer resets whether or not a ship spawned, so spawns and
                        // completion checks come at random intervals.
                        this.NextEnemy = GlobalObjects.Rand.Next(0, 51);
                    }
                }

                if (this.PlayerShip != null)
                {
                    // This works on a copy, so adding each enemy's shots to it below leaves the
                    // zone's own projectile list unchanged. The zone's list holds shots left by
                    // dead enemies.
                    var allProjectiles = this.Projectiles.ToList();

                    // Index 0 is always the player ship, so enemies start at index 1; the same
                    // assumption holds in the loops over the player's shots and the dead ships
                    // below.
                    for (int i = 1; i < this.Ships.Count; i++)
                    {
                        var otherShip = this.Ships[i];

                        // IntersectsWith returns the side or sides of contact as combinable flags,
                        // and each side pushes the player 10 pixels away from it. Contact on Up
                        // and Left together moves the player by (+10, +10), down and to the right
                        // on screen.
                        var direction = this.PlayerShip.IntersectsWith(otherShip);

                        if (direction != Direction.None)
                        {
                            var offset = new Vector2(0, 0);

                            if (direction.Contains(Direction.Up))
                            {
                                offset += new Vector2(0, 10);
                            }

                            if (direction.Contains(Direction.Down))
                            {
                                offset += new Vector2(0, -10);
                            }

                            if (direction.Contains(Direction.Right))
                            {
                                offset += new Vector2(-10, 0);
                            }

                            if (direction.Contains(Direction.Left))
                            {
                                offset += new Vector2(10, 0);
                            }

                            this.PlayerShip.Position = this.PlayerShip.Position.Add(offset).ToPoint();

                            // Damage in a collision is a tenth of the other ship's maximum life,
                            // using integer division. A shield takes it from energy instead of
                            // life, and energy cannot go below zero. An enemy with MaxLife 20
                            // costs 2 per frame of contact, and an enemy with MaxLife below 10
                            // costs nothing.
                            if (this.PlayerShip.IsShielding)
                            {
                                var lossValue = otherShip.MaxLife / 10;

                                this.PlayerShip.Energy = this.PlayerShip.Energy < lossValue ? 0 : this.PlayerShip.Energy - lossValue;
                                GlobalObjects.Flags["PlayerUsedShield"] = "yes";
                            }
                            else
                            {
                                this.PlayerShip.Life = this.PlayerShip.Life - (otherShip.MaxLife / 10);
                            }

                            // The enemy loses a tenth of the player's maximum life whether or not
                            // the shield is up. PlayerTookDamage is also set during shielded
                            // contact.
                            otherShip.Life = otherShip.Life - (this.PlayerShip.MaxLife / 10);
                            GlobalObjects.Flags["PlayerTookDamage"] = "yes";
                        }

                        // Enemies are kept inside a 500-pixel-wide field horizontally only; their
                        // vertical position is not clamped here.
                        if (otherShip.Position.X < 0)
                        {
                            otherShip.Position = new Point(0, otherShip.Position.Y);
                        }
                        else if (otherShip.Position.X + otherShip.Width > 500)
                        {
                            otherShip.Position = new Point(500 - otherShip.Width, otherShip.Position.Y);
                        }

                        allProjectiles.AddRange(otherShip.Projectiles);
                    }

                    // The player is held above the bottom edge and inside the side edges of the
                    // 500-pixel field; there is no check on the top edge.
                    if (this.PlayerShip.Position.Y + this.PlayerShip.Height > 500)
                    {
                        this.PlayerShip.Position = new Point(this.PlayerShip.Position.X, 500 - this.PlayerShip.Height);
                    }

                    if (this.PlayerShip.Position.X < 0)
                    {
                        this.PlayerShip.Position = new Point(0, this.PlayerShip.Position.Y);
                    }
                    else if (this.PlayerShip.Position.X + this.PlayerShip.Width > 500)
                    {
                        this.PlayerShip.Position = new Point(500 - this.PlayerShip.Width, this.PlayerShip.Position.Y);
                    }

                    foreach (var projectile in allProjectiles)
                    {
                        // Enemy shots, both live and left behind, are tested as moving down by
                        // their speed this frame. Each one that would touch the player calls Hit.
                        if (projectile.WillIntersectWith(this.PlayerShip, Direction.Down, projectile.Speed) != Direction.None)
                        {
                            projectile.Hit(this.PlayerShip);
                            GlobalObjects.Flags["PlayerTookDamage"] = "yes";
                        }
                    }

                    // The loop walks the player's shots from the end, which keeps earlier indexes
                    // valid if the list shrinks. The inner loop does not stop after a hit, so one
                    // shot can call Hit on several overlapping enemies in the same frame.
                    for (int i = this.PlayerShip.Projectiles.Count - 1; i >= 0; i--)
                    {
                        var projectile = this.PlayerShip.Projectiles[i];

                        for (int j = 1; j < this.Ships.Count; j++)
                        {
                            var otherShip = this.Ships[j];

                            // Player shots are tested as moving up, the opposite of enemy shots.
                            var direction = projectile.WillIntersectWith(otherShip, Direction.Up, projectile.Speed);

                            if (direction != Direction.None)
                            {
                                projectile.Hit(otherShip);
                            }
                        }
                    }

                    // With no toast yet, the countdown runs while the counter is 0 or more. Each
                    // pass lowers it by two, so from 20 it reaches 0 on the tenth pass. It is then
                    // pushed to -1 so it never matches 0 again. After that, an active toast keeps
                    // the counter falling and an absent or closed one stops it. At most one popup
                    // appears per zone.
                    if (this.ActiveToastView?.IsActive ?? this.NextInformationalPopup >= 0)
                    {
                        this.NextInformationalPopup--;

                        if (--this.NextInformationalPopup == 0)
                        {
                            this.NextInformationalPopup--;

                            // Each popup is shown once and its flag is removed. When both flags
                            // are set, the movement popup wins and the shield popup waits for a
                            // later zone.
                            if (GlobalObjects.GetFlagValue("ShowControlsPopup") == "yes")
                            {
                                var windowedText = new WindowedTextView(GlobalObjects.Fonts["MenuFont"], new Rectangle(0, 0, 500, 100), Color.White, Color.Black, Color.White);
                                windowedText.WithGraphicsDevice(this.GraphicsDevice);

                                windowedText.DisplayText("Use the W, A, S, and D keys to move Up, Left, Down, and Right\nUse the Arrow keys to shoot");
                                windowedText.Update(null, new List<KeyType>(), new List<KeyType>());

                                var popupTexture = windowedText.RenderTexture(new(500, 100), Color.Black);

                                this.ActiveToastView = new ToastView(popupTexture, Direction.Down, Point.Zero, 10, 80);
                                this.Game.ActiveViews.Add(this.ActiveToastView);
                                GlobalObjects.Flags.Remove("ShowControlsPopup");
                            }
                            else if (GlobalObjects.GetFlagValue("ShowShieldControlsPopup") == "yes")
                            {
                                var windowedText = new WindowedTextView(GlobalObjects.Fonts["MenuFont"], new Rectangle(0, 0, 500, 100), Color.White, Color.Black, Color.White);
                                windowedText.WithGraphicsDevice(this.GraphicsDevice);
                                windowedText.DisplayText("Hold the Space bar down to activate the shield\n\nWhen active, the shield will drain energy instead of life when your ship is damaged");
                                windowedText.Update(null, new List<KeyType>(), new List<KeyType>());

                                var popupTexture = windowedText.RenderTexture(new(500, 100), Color.Black);

                                this.ActiveToastView = new ToastView(popupTexture, Direction.Down, Point.Zero, 10, 80);
                                this.Game.ActiveViews.Add(this.ActiveToastView);
                                GlobalObjects.Flags.Remove("ShowShieldControlsPopup");
                            }
                        }
                    }
                }

                var toAdd = new List<Item>();

                // Dead enemies are removed from the end back to index 1, so removal does not shift
                // ships not yet visited and the player is never removed here.
                for (int i = this.Ships.Count - 1; i > 0; i--)
                {
                    var ship = this.Ships[i];

                    if (ship.Life <= 0)
                    {
                        switch (ship.Type)
                        {
                            // Points depend on the enemy type. A destroyed Rock also always adds a
                            // crystal of a random kind, on top of the chance drop below.
                            case Ship.ShipType.Rock:
                                GlobalObjects.Points += 150;
                                toAdd.Add(new CrystalItem((CrystalTypes)GlobalObjects.Rand.Next(0, 3)));
                                break;
                            case Ship.ShipType.Lurker:
                                GlobalObjects.Points += 250;
                                break;
                            case Ship.ShipType.Dragon:
                                GlobalObjects.Points += 350;
                                break;
                            case Ship.ShipType.Hydra:
                                GlobalObjects.Points += 500;
                                break;
                            case Ship.ShipType.Seeker:
                                GlobalObjects.Points += 550;
                                break;
                            case Ship.ShipType.Knight:
                                GlobalObjects.Points += 550;
                                break;
                            case Ship.ShipType.Drone:
                                GlobalObjects.Points += 150;
                                break;
                        }

                        // A dead ship's shots are moved into the zone's list with the zone as
                        // their shooter. They keep flying and can still hit the player after the
                        // ship is gone.
                        foreach (var p in ship.Projectiles)
                        {
                            this.Projectiles.Add(p);
                            p.ShotFrom = this;
                        }

                        this.Ships.Remove(ship);

                        // When the ZoneViewSpawnsItems flag is "yes", a destroyed enemy has a
                        // one-in-two chance to drop ammo, life or a 1000-point item. The item
                        // appears 5 pixels in from the ship's corner.
                        if (GlobalObjects.GetFlagValue("ZoneViewSpawnsItems") == "yes" && GlobalObjects.Rand.Next(0, 2) == 0)
                        {
                            var x = GlobalObjects.Rand.Next(0, 3);

                            switch (x)
                            {
                                case 0:
                                    toAdd.Add(new BulletItem(new Point(ship.Position.X + 5, ship.Position.Y + 5), 25));
                                    break;
                                case 1:
                                    toAdd.Add(new LifeItem(new Point(ship.Position.X + 5, ship.Position.Y + 5), 25));
                                    break;
                                case 2:
                                    toAdd.Add(new PointItem(new Point(ship.Position.X + 5, ship.Position.Y + 5), 1000));
                                    break;
                            }
                        }
                    }
                }

                // New items are attached to the zone only after the removal loop. Their container
                // must be set before they tick.
                foreach (var item in toAdd)
                {
                    item.WithContainer(this);
                    this.Items.Add(item);
                }

                // On player death the zone hands over to the callback or a game-over view and
                // returns at once. Nothing else is ticked on this last frame.
                if (this.PlayerShip.Life <= 0)
                {
                    if (this.GameOverAction != null)
                    {
                        this.GameOverAction.Invoke(this);
                    }
                    else
                    {
                        this.Game.ActiveViews.Add(new GameOverView());
                    }

                    this.ActiveToastView?.Deactivate();
                    this.Deactivate();
                    return;
                }
            }

            // Every ship ticks with the frame's input. In testing mode each one is briefly marked
            // as the player, so all of them answer the keys, and the real value is restored
            // afterwards.
            foreach (var ship in this.Ships)
            {
                if (this.IsTesting)
                {
                    var originalIsPlayer = ship.IsPlayer;
                    ship.IsPlayer = true;
                    ship.Tick(pressedKeys, releasedKeys);
                    ship.IsPlayer = originalIsPlayer;
                }
                else
                {
                    ship.Tick(pressedKeys, releasedKeys);

                    // The shield flag is recorded on the frame the shield key is pressed, not
                    // while it is held.
                    if (pressedKeys.Contains(KeyType.Shield))
                    {
                        GlobalObjects.Flags["PlayerActivatedShield"] = "yes";
                    }
                }
            }

            // Ticks go from the end, which keeps earlier indexes valid if a projectile leaves the
            // list during its own tick.
            for (int i = this.Projectiles.Count - 1; i >= 0; i--)
            {
                this.Projectiles[i].Tick();
            }

            // A new star is added each time the star timer runs out, and it is then attached to
            // the zone as its container.
            if (--this.NextStar <= 0)
            {
                var star = new Star();
                star.WithContainer(this);

                this.Stars.Add(star);
                this.NextStar = GlobalObjects.Rand.Next(0, this.StarWait);
            }

            for (int i = this.Stars.Count - 1; i >= 0; i--)
            {
                this.Stars[i].Tick();
            }

            // An item touching the player is handed to the ship through Receive, then ticks like
            // any other item.
            if (this.PlayerShip != null)
            {
                for (int i = this.Items.Count - 1; i >= 0; i--)
                {
                    var item = this.Items[i];

                    if (this.PlayerShip.IntersectsWith(item) != Direction.None)
                    {
                        item.Receive(this.PlayerShip);
                    }

                    item.Tick();
                }
            }

            // Independent of kills, each frame has a one-in-200 chance to drop a random item. It
            // starts 20 pixels above the top of the field at a random x, and a point item here is
            // worth 500.
            if (GlobalObjects.Rand.Next(0, 200) == 0)
            {
                Item item = null;

                var x = GlobalObjects.Rand.Next(0, 3);
                switch (x)
                {
                    case 0:
                        item = new BulletItem(new Point(GlobalObjects.Rand.Next(0, 480), -20), 25);
                        break;
                    case 1:
                        item = new LifeItem(new Point(GlobalObjects.Rand.Next(0, 480), -20), 25);
                        break;
                    case 2:
                        item = new PointItem(new Point(GlobalObjects.Rand.Next(0, 480), -20), 500);
                        break;
                }

                if (item != null)
                {
                    item.WithContainer(this);
                    this.Items.Add(item);
                }
            }
        }

        /// <summary>
        /// Layers are drawn back to front: background, stars, shots, items, ships and then the
        /// status bar. Ships are drawn from the end, so the player at index 0 is drawn last and
        /// appears above enemies.
        /// </summary>
        public override void Draw(SpriteBatch spriteBatch)
        {
            this.Game.ClearScreen(spriteBatch, Color.Black);

            for (int i = this.Stars.Count - 1; i >= 0; i--)
            {
                this.Stars[i].Draw(spriteBatch);
            }

            foreach (var projectile in this.Projectiles)
            {
                projectile.Draw(spriteBatch);
            }

            for (int i = this.Items.Count - 1; i >= 0; i--)
            {
                this.Items[i].Draw(spriteBatch);
            }

            for (int i = this.Ships.Count - 1; i >= 0; i--)
            {
                this.Ships[i].Draw(spriteBatch);
            }

            this.DrawHUD(spriteBatch);
        }

        /// <summary>
        /// Draws the status bar along the top: life and energy gauges, score and bullet count. Each
        /// gauge is made of a left cap, a middle strip and a right cap, and grey marks an empty
        /// part.
        /// </summary>
        private void DrawHUD(SpriteBatch spriteBatch)
        {
            // Life
            spriteBatch.DrawString(GlobalObjects.Fonts["HUDFont"], "LIFE:", new Vector2(10, 1), Color.White);
            var emptyOverride = new Color(75, 75, 75);

            if (this.PlayerShip.Life > 0)
            {
                spriteBatch.Draw(GlobalObjects.GameTextures["LifeLeft"], new Vector2(50, 2), Color.White);
            }
            else
            {
                spriteBatch.Draw(GlobalObjects.GameTextures["LifeLeft"], new Vector2(50, 2), emptyOverride);
            }

            // The filled middle is (int)(percent × 92) − 8 pixels wide over an 84-pixel grey
            // strip, so full life gives exactly 84. At 30 of 60 life the fill is 46 − 8 = 38
            // pixels.
            var lifePercent = (float)this.PlayerShip.Life / this.PlayerShip.MaxLife;
            var lifeValue = (int)(lifePercent * 92) - 8;
            spriteBatch.Draw(GlobalObjects.GameTextures["LifeMiddle"], new Rectangle(54, 2, 84, 15), emptyOverride);
            spriteBatch.Draw(GlobalObjects.GameTextures["LifeMiddle"], new Rectangle(54, 2, lifeValue, 15), Color.White);

            // The right cap is white, at the end of the fill, only when life is exactly at its
            // maximum. Otherwise it stays grey at the fixed end of the strip, x 138.
            if (lifePercent == 1)
            {
                spriteBatch.Draw(GlobalObjects.GameTextures["LifeRight"], new Vector2(54 + lifeValue, 2), Color.White);
            }
            else
            {
                spriteBatch.Draw(GlobalObjects.GameTextures["LifeRight"], new Vector2(138, 2), emptyOverride);
            }

            // Energy
            spriteBatch.DrawString(GlobalObjects.Fonts["HUDFont"], "ENERGY:", new Vector2(151, 1), Color.White);

            if (this.PlayerShip.Energy > 0)
            {
                spriteBatch.Draw(GlobalObjects.GameTextures["EnergyLeft"], new Vector2(220, 2), Color.White);
            }
            else
            {
                spriteBatch.Draw(GlobalObjects.GameTextures["EnergyLeft"], new Vector2(220, 2), emptyOverride);
            }

            // Energy uses the same layout as life, shifted to start at x 220, with its grey right
            // cap at x 308.
            var energyPercent = (float)this.PlayerShip.Energy / this.PlayerShip.MaxEnergy;
            var energyValue = (int)(energyPercent * 92) - 8;
            spriteBatch.Draw(GlobalObjects.GameTextures["EnergyMiddle"], new Rectangle(224, 2, 84, 15), emptyOverride);
            spriteBatch.Draw(GlobalObjects.GameTextures["EnergyMiddle"], new Rectangle(224, 2, energyValue, 15), Color.White);

            if (energyPercent == 1)
            {
                spriteBatch.Draw(GlobalObjects.GameTextures["EnergyRight"], new Vector2(224 + energyValue, 2), Color.White);
            }
            else
            {
                spriteBatch.Draw(GlobalObjects.GameTextures["EnergyRight"], new Vector2(308, 2), emptyOverride);
            }

            // Points
            spriteBatch.DrawString(GlobalObjects.Fonts["HUDFont"], "POINTS:", new Vector2(330, 1), Color.White);
            spriteBatch.DrawString(GlobalObjects.Fonts["HUDFont"], GlobalObjects.Points.ToString(), new Vector2(393, 1), Color.White);

            // Bullets
            spriteBatch.DrawString(GlobalObjects.Fonts["HUDFont"], "BULLETS:", new Vector2(10, 18), Color.White);
            spriteBatch.DrawString(GlobalObjects.Fonts["HUDFont"], this.PlayerShip.Bullets.ToString(), new Vector2(82, 18), Color.White);
        }

        /// <summary>
        /// Deactivating only clears the active flag. The ships, shots, items and counters stay as
        /// they are.
        /// </summary>
        public override void Deactivate()
        {
            this.IsActive = false;
        }
    }
}
