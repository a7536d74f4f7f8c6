/*
 * Runs the start menu: a selectable list of options drawn over an animated backdrop of demo ships
 * and stars, with each option wired to starting a game, loading a save, rewriting game-part files,
 * trying toasts or exiting. The public constructor passes a font, bounds and colors to the private
 * one, which builds the options, sounds and empty scene lists. Activate starts the intro music
 * when it is stopped and adds seven ships. Update ticks ships, projectiles and stars, and Draw
 * paints them back to front under the menu text. Deactivate stops the music and empties the lists,
 * so the next Activate starts a fresh scene.
 */
using System.Text.Json;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Media;
using Sixx.Common.Constants;
using Sixx.Common.Controls;
using Sixx.Framework.GDK.Architecture;
using Sixx.Framework.GDK.Constants;
using Sixx.Framework.GDK.Controls.Views;
using SpaceSomething.Game;
using SpaceSomething.Game.GameParts;
using SpaceSomething.Interfaces;

namespace SpaceSomething.Views
{
    public class StartMenuView : SelectionView, IStarContainer
    {
        /// <summary>
        /// Uses the "MenuFont" font, a 250-wide box at (150, 150), dark gray text and a purple (75,
        /// 0, 150) color for the selected option.
        /// </summary>
        public StartMenuView()
            : this(GlobalObjects.Fonts["MenuFont"], 
                new Rectangle(150, 150, 250, 0), 
                Color.DarkGray, 
                new Color(75, 0, 150))
        {
        }


        /// <summary>
        /// Sets UpdateWhenNotFront on each toast, so a toast keeps its update flag on even when
        /// another view sits in front of it, as when several toasts are added in a row.
        /// </summary>
        private void AddToast(Texture2D texture, Direction direction)
        {
            var toast = new ToastView(texture, direction);
            toast.UpdateWhenNotFront = true;
            Game.ActiveViews.Add(toast);
        }


        private StartMenuView(
            SpriteFont font,
            Rectangle bounds,
            Color textColor,
            Color selectedTextColor)
            : base(font, bounds, textColor, selectedTextColor)
        {
            var options = MenuOptions.Empty;
            options.Add(new MenuOption("NEW GAME", true, this.Menu_NewGameSelected));
            options.Add(new MenuOption("NEW GAME WITH GAME PARTS", true, this.Menu_NewGameWithGamePartsSelected));
            options.Add(new MenuOption("LOAD GAME", true, this.Menu_LoadGameSelected));
            // All files are read and parsed before anything is deleted, so a parse error in the
            // read loop throws before any file has been removed. The parts are then written back
            // as indented JSON to both the storage device and the local folder under the same
            // name.
            options.Add(new MenuOption("FIX & DEPLOY GAMEPARTS", true, (sender, e) =>
            {
                // The folder is resolved from the parent of the working directory, e.g. a working
                // directory of C:\game\bin gives C:\game\Assets/GameParts.
                var directory = Path.Combine(Directory.GetParent(".").ToString(), "Assets/GameParts");
                var storageDevice = Game.StorageDevice;

                //  load every file from the local assets folder, make changes, store it for the assets folder, and persist the file
                var gameParts = new List<GamePart>();
                // Only top-level *.json files are read; subfolders are not searched.
                var localFilePaths = Directory.GetFiles(directory, "*.json");
                foreach (var localFilePath in localFilePaths)
                {
                    var gamePartData = "";
                    using (var gamePartFileStream = new StreamReader(File.Open(localFilePath, FileMode.Open, FileAccess.Read)))
                    {
                        gamePartData = gamePartFileStream.ReadToEnd();
                    }

                    gameParts.Add(GamePart.FromJson(gamePartData));
                }

                //  delete the json files, which are all written again below, from the directory
                new DirectoryInfo(directory).GetFiles("*.json").AsEnumerable().ToList().ForEach(f => f.Delete());

                //  delete all files from the storageDevice directory
                storageDevice.DeleteFilesInFolder("GameParts", true);

                //  save all fixed local gamePart files
                foreach (var gamePart in gameParts)
                {
                    // A part whose Type matches none of the cases below keeps this empty string,
                    // so its two files are written with no content.
                    var serializedGamePart = string.Empty;
                    // Each part is cast to its concrete type because JsonSerializer.Serialize<T>
                    // writes the properties of T. Serializing through the GamePart type would drop
                    // the subclass properties.
                    switch (gamePart.Type)
                    {
                        case GamePartType.VideoPart:
                            serializedGamePart = JsonSerializer.Serialize((VideoPart)gamePart, new JsonSerializerOptions { WriteIndented = true });
                            break;
                        case GamePartType.MissionPart:
                            serializedGamePart = JsonSerializer.Serialize((MissionPart)gamePart, new JsonSerializerOptions { WriteIndented = true });
                            break;
                        case GamePartType.SetFlagPart:
                            serializedGamePart = JsonSerializer.Serialize((SetFlagPart)gamePart, new JsonSerializerOptions { WriteIndented = true });
                            break;
                        case GamePartType.BasePart:
                            serializedGamePart = JsonSerializer.Serialize((BasePart)gamePart, new JsonSerializerOptions { WriteIndented = true });
                            break;
                        case GamePartType.ZonePart:
                            serializedGamePart = JsonSerializer.Serialize((ZonePart)gamePart, new JsonSerializerOptions { WriteIndented = true });
                            break;
                        case GamePartType.GameActionPart:
                            serializedGamePart = JsonSerializer.Serialize((GameActionPart)gamePart, new JsonSerializerOptions { WriteIndented = true });
                            break;
                        case GamePartType.StringFlagConditionPart:
                            serializedGamePart = JsonSerializer.Serialize((StringFlagConditionPart)gamePart, new JsonSerializerOptions { WriteIndented = true });
                            break;
                    }

                    // The file name joins ID and Name, e.g. ID 3 and Name "Intro" give
                    // "3-Intro.json". Two parts with the same ID and Name would write to one file.
                    var filename = $"{gamePart.ID}-{gamePart.Name}.json";

                    // FileMode.Create truncates an existing file, so rewriting a part replaces its
                    // old content instead of appending to it.
                    using (var storageFileStream = new StreamWriter(storageDevice.OpenFile($"GameParts/{filename}", FileMode.Create, FileAccess.Write)))
                    {
                        storageFileStream.Write(serializedGamePart);
                    }

                    using (var localFileStream = new StreamWriter(File.Open(Path.Combine(directory, filename), FileMode.Create, FileAccess.Write)))
                    {
                        localFileStream.Write(serializedGamePart);
                    }
                }

                Game.ShowAlert("Game Parts Reloaded!");
            }));
            // Adds eight toasts with the same "Bullets" texture, one for each of the four straight
            // and four diagonal directions.
            options.Add(new MenuOption("TEST TOASTS", true, (sender, e) =>
            {
                var texture = GlobalObjects.ItemTextures["Bullets"];
                this.AddToast(texture, Direction.Left);
                this.AddToast(texture, Direction.Up);
                this.AddToast(texture, Direction.Right);
                this.AddToast(texture, Direction.Down);
                this.AddToast(texture, Direction.LeftUp);
                this.AddToast(texture, Direction.RightUp);
                this.AddToast(texture, Direction.LeftDown);
                this.AddToast(texture, Direction.RightDown);
            }));
            options.Add(new MenuOption("GENERATE EMPTY GAMEPARTS", true, (sender, e) =>
            {
                MissionManager.CreateEmptyGameParts();
                Game.ShowAlert("GAME PARTS CREATED!");
            }));
            options.Add(new MenuOption("TEST LOAD GAMEPARTS", true, (sender, e) =>
            {
                MissionManager.LoadGameParts();
                Game.ShowAlert("GAME PARTS LOADED!");
            }));
            options.Add(new MenuOption("TEST TOAST", true, (sender, e) =>
            {
                // Builds a 500x100 text view, renders it into a texture of the same size and shows
                // that texture as a single toast sliding from Down.
                var helpView = new WindowedTextView(GlobalObjects.Fonts["MenuFont"], new Rectangle(0,0,500,100), Color.White, Color.Black, Color.White);
                // The graphics device is attached before text is laid out and rendered, since
                // RenderTexture draws the view off-screen.
                helpView.WithGraphicsDevice(GraphicsDevice);

                helpView.DisplayText("Use the W, A, S, and D keys to move Up, Left, Down, and Right\nUse the Arrow keys to shoot");
                helpView.Update(null, new List<KeyType>(), new List<KeyType>()); // force an update to realign the text
                
                var texture = helpView.RenderTexture(new(500, 100), Color.Black);
                Game.ActiveViews.Add(new ToastView(texture, Direction.Down, Point.Zero, 10, 80));
            }));
            options.Add(new MenuOption("EXIT", true, this.Menu_QuitSelected));

            // The menu title is passed with leading spaces and a trailing newline.
            this.Menu = new Menu(
                "  WELCOME TO SPACESOMETHING\n",
                options);

            // Marks the first option, NEW GAME, as the highlighted one when the menu opens.
            this.Menu.Options[0].IsSelected = true;

            this.MenuChangeSound = GlobalObjects.Sounds["MenuChange"];
            this.MenuSelectedSound = GlobalObjects.Sounds["MenuSelected"];

            this.Ships = new List<Ship>();
            this.Stars = new List<Star>();
            // With StarWait at 0, the range 0 to 0 is empty, so the wait drawn below is zero.
            // StarWait has to be set first because the next line reads it.
            this.StarWait = 0;
            // GlobalObjects.Rand is used because this.Rand is only assigned two lines later.
            this.NextStar = GlobalObjects.Rand.Next(0, StarWait);
            this.Projectiles = new List<Projectile>();
            this.Rand = new Random();

            // CloseOnBack is switched off for this view; leaving it goes through EXIT, which calls
            // Deactivate.
            CloseOnBack = false;
        }

        /// <summary>
        /// Holds static alert styles. The static initializers, including the "SmallMenuFont"
        /// lookup, run when this class is first used.
        /// </summary>
        private sealed class DefaultStyles
        {
            public static Color AlertTextColor = new(75, 0, 150);
            public static SpriteFont AlertFont = GlobalObjects.Fonts["SmallMenuFont"];
            public static Color AlertBorderColor = new(75, 0, 150);
            public static Color AlertBackgroundColor = Color.LightGray;
            public static Rectangle AlertBounds = new(163, 200, 175, 70);
        }

        private Random Rand { get; set; }
        /// <summary>
        /// NextStar counts the Update calls left until the next pair of stars is spawned.
        /// </summary>
        private int NextStar { get; set; }
        public List<Ship> Ships { get;set; }
        /// <summary>
        /// StarWait is the exclusive upper bound for the random wait between star pairs.
        /// </summary>
        private int StarWait { get; set; }
        private List<Projectile> Projectiles { get; set; }
        public IList<Star> Stars { get; set; }


        /// <summary>
        /// Resets global game state, queues the opening cinematic and then deactivates the menu,
        /// which stops the music and clears the backdrop.
        /// </summary>
        private void Menu_NewGameSelected(object? sender, EventArgs e)
        {
            GlobalObjects.ResetForNewGame();
            this.Game.ActiveViews.Add(MissionManager.GetOpeningCinematic());
            this.Deactivate();
        }


        /// <summary>
        /// Starts from the first entry of GlobalObjects.GameParts, so at least one game part must
        /// already be loaded or the index throws.
        /// </summary>
        private void Menu_NewGameWithGamePartsSelected(object? sender, EventArgs e)
        {
            GlobalObjects.ResetForNewGame();
            this.Game.ActiveViews.Add(GlobalObjects.GameParts[0].GetViewForGamePart(Game.StorageDevice));
            this.Deactivate();
        }


        /// <summary>
        /// Opens a save selection view. The callback acts only on non-empty data, so picking an
        /// empty slot leaves the menu active.
        /// </summary>
        private void Menu_LoadGameSelected(object? sender, EventArgs e)
        {
            var gameSelectionView = new GameSelectionView(true)
            {
                GameSelected = (data) =>
                {
                    if (!data.IsEmpty)
                    {
                        GlobalObjects.Hanger = SpaceSomethingGameSaveData.ExtractShipsFromSaveData(data);

                        GlobalObjects.GameSettings = data.GameSettings;
                        // Volumes from the loaded settings are overridden with zero.
                        GlobalObjects.GameSettings.MusicVolume = 0;
                        GlobalObjects.GameSettings.SoundVolume = 0;
                        GlobalObjects.Points = data.Points;
                        GlobalObjects.GameState = data.GameState;
                        GlobalObjects.CollectedCrystals = data.CollectedCrystals;
                        // A save without LevelShipCounts gets a list holding a single zero.
                        GlobalObjects.LevelShipCounts = data.LevelShipCounts ?? new List<int>() { 0 };

                        // CurrentCampaign must be set here, before the next-level lookup below
                        // reads it.
                        GlobalObjects.CurrentCampaign = GlobalObjects.GetCampaignForGameState(GlobalObjects.GameState);

                        //  show the next level in the campaign
                        this.Game.ActiveViews.AddRange(MissionManager.GetNextLevelFromCampaign(GlobalObjects.CurrentCampaign).Views);
                        // The menu deactivates only after the level views are queued.
                        this.Deactivate();
                    }
                }
            };

            this.Game.ActiveViews.Add(gameSelectionView);
        }

        /// <summary>
        /// Deactivates this view and nothing more.
        /// </summary>
        private void Menu_QuitSelected(object? sender, EventArgs e)
        {
            Deactivate();
        }


        public override void Activate()
        {
            // Music starts only when it is enabled and not already playing, so coming back to the
            // menu does not restart a running track. IsRepeating loops it.
            if (GlobalObjects.GameSettings.IsMusicOn && MediaPlayer.State == MediaState.Stopped)
            {
                MediaPlayer.Play(GlobalObjects.Music["Intro1"]);
                MediaPlayer.IsRepeating = true;
            }

            // Builds the seven backdrop ships. Each speed doubling comes after the AddCannon for
            // that slot. The rock only gets a rotation speed of 2, and the hydra keeps its default
            // speeds.
            var knight = new KnightShip(25, 0, false);
            knight.AddCannon(Ship.CannonType.Laser, Ship.CannonSlot.Left);
            knight.AddCannon(Ship.CannonType.Laser, Ship.CannonSlot.Middle);
            knight.AddCannon(Ship.CannonType.Laser, Ship.CannonSlot.Right);
            knight.MoveSpeed *= 2;
            knight.LeftCannon.Speed *= 2;
            knight.MiddleCannon.Speed *= 2;
            knight.RightCannon.Speed *= 2;
            var rock = new RockShip(75, 0, false);
            rock.RotationSpeed = 2;
            var lurker = new LurkerShip(150, 0, false);
            lurker.AddCannon(Ship.CannonType.Laser, Ship.CannonSlot.Middle);
            lurker.MoveSpeed *= 2;
            lurker.MiddleCannon.Speed *= 2;
            var dragon = new DragonShip(225, 0, false);
            dragon.AddCannon(Ship.CannonType.Laser, Ship.CannonSlot.Left);
            dragon.AddCannon(Ship.CannonType.Laser, Ship.CannonSlot.Middle);
            dragon.AddCannon(Ship.CannonType.Laser, Ship.CannonSlot.Right);
            dragon.MoveSpeed *= 2;
            dragon.LeftCannon.Speed *= 2;
            dragon.MiddleCannon.Speed *= 2;
            dragon.RightCannon.Speed *= 2;
            var hydra = new HydraShip(300, 0, false);
            hydra.AddCannon(Ship.CannonType.Laser, Ship.CannonSlot.Middle);
            var seeker = new SeekerShip(375, 0, false);
            seeker.AddCannon(Ship.CannonType.Laser, Ship.CannonSlot.Left);
            seeker.AddCannon(Ship.CannonType.Laser, Ship.CannonSlot.Right);
            seeker.MoveSpeed *= 2;
            seeker.LeftCannon.Speed *= 2;
            seeker.RightCannon.Speed *= 2;
            var shooter = new ShooterShip(450, 0, false);
            shooter.AddCannon(Ship.CannonType.Laser, Ship.CannonSlot.Left);
            shooter.AddCannon(Ship.CannonType.Laser, Ship.CannonSlot.Right);
            shooter.MoveSpeed *= 2;
            shooter.LeftCannon.Speed *= 2;
            shooter.RightCannon.Speed *= 2;
            // Ships is only appended to here, so this relies on Deactivate having emptied it.
            // Otherwise a second Activate would add a second set of ships.
            Ships.Add(knight);
            Ships.Add(rock);
            Ships.Add(lurker);
            Ships.Add(dragon);
            Ships.Add(hydra);
            Ships.Add(seeker);
            Ships.Add(shooter);

            base.Activate();
        }


        public override void Update(GameTime gameTime, IList<KeyType> pressedKeys, IList<KeyType> releasedKeys)
        {
            foreach (var enemy in Ships)
            {
                enemy.Tick(pressedKeys, releasedKeys);
            }

            // Walks from the end, so an entry that removes itself during its Tick does not shift
            // the entries still to be visited.
            for (var i = Projectiles.Count - 1; i >= 0; --i)
            {
                Projectiles[i].Tick();
            }

            // Pre-decrement, then compare. With StarWait at 0, NextStar goes from 0 to -1 on the
            // first call and is redrawn as 0, so every Update spawns two stars.
            if (--NextStar <= 0)
            {
                var star = new Star();
                star.WithContainer(this);
                Stars.Add(star);
                star = new Star();
                star.WithContainer(this);
                Stars.Add(star);
                NextStar = Rand.Next(0, StarWait);
            }

            // Stars are ticked from the end for the same reason as projectiles.
            for (var i = Stars.Count - 1; i >= 0; --i)
            {
                Stars[i].Tick();
            }

            // The base update runs after the scene has ticked.
            base.Update(gameTime, pressedKeys, releasedKeys);
        }


        /// <summary>
        /// Clears to black, then paints stars, projectiles and ships in that order, each over the
        /// last.
        /// </summary>
        public override void Draw(SpriteBatch spriteBatch)
        {
            Game.ClearScreen(spriteBatch, Color.Black);


            for (var i = Stars.Count - 1; i >= 0; --i)
            {
                Stars[i].Draw(spriteBatch);
            }

            foreach (var projectile in Projectiles)
            {
                projectile.Draw(spriteBatch);
            }

            for (var i = Ships.Count - 1; i >= 0; --i)
            {
                Ships[i].Draw(spriteBatch);
            }

            // text goes on top
            base.Draw(spriteBatch);
        }

        /// <summary>
        /// Stops the music only when it is playing. It then empties all scene lists and zeroes both
        /// star counters, matching the constructor's starting values.
        /// </summary>
        public override void Deactivate()
        {
            if (MediaPlayer.State == MediaState.Playing)
            {
                MediaPlayer.Stop();
            }

            Ships.Clear();
            Stars.Clear();
            StarWait = 0;
            NextStar = 0;
            Projectiles.Clear();

            // Marks the view inactive directly.
            IsActive = false;
        }
    }
}
