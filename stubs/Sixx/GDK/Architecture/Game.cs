// A small working replacement of the Sixx framework, which can't be had: only what SpaceSomething calls.
using System.Collections;
using System.Text.Json;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Sixx.Framework.GDK.Constants;
using Sixx.Framework.GDK.Controls;
using Sixx.Framework.GDK.Controls.Views;
using Sixx.Framework.GDK.Data;

namespace Sixx.Framework.GDK.Architecture
{
    /// <summary>
    /// A game made of views. Each frame the keys that went down or up are turned into KeyTypes
    /// through each view's ControlScheme; the front (last added) view is updated with them, and
    /// the views behind it only when they ask. Every active view is drawn in order, inactive
    /// views are dropped between frames, and the game exits once no view is left.
    /// </summary>
    public class Game : Microsoft.Xna.Framework.Game
    {
        private static readonly (Key Key, Keys? KeyboardKey, Buttons Button)[] KeyMap = Enum.GetValues<Key>()
            .Select(key => Enum.TryParse(key.ToString(), out Keys keyboardKey)
                ? (key, (Keys?)keyboardKey, default(Buttons))
                : (key, null, Enum.Parse<Buttons>(key.ToString().Replace("Button", ""))))
            .ToArray();

        private static readonly Rectangle AlertBounds = new Rectangle(163, 200, 175, 70);

        private HashSet<Key> heldKeys = new HashSet<Key>();
        private SpriteBatch spriteBatch;

        public Game(int screenWidth, int screenHeight)
        {
            Graphics = new GraphicsDeviceManager(this)
            {
                PreferredBackBufferWidth = screenWidth,
                PreferredBackBufferHeight = screenHeight
            };
            ActiveViews = new ViewCollection(this);
        }

        public GraphicsDeviceManager Graphics { get; }

        public ViewCollection ActiveViews { get; }

        public int ScreenWidth => Graphics.PreferredBackBufferWidth;

        public int ScreenHeight => Graphics.PreferredBackBufferHeight;

        public Rectangle Bounds => new Rectangle(0, 0, ScreenWidth, ScreenHeight);

        public IStorageDevice StorageDevice { get; set; }

        /// <summary>
        /// The font of the boxes ShowAlert opens.
        /// </summary>
        public SpriteFont AlertFont { get; set; }

        public void ClearScreen(SpriteBatch spriteBatch, Color color)
        {
            spriteBatch.Draw(Pixel.Get(spriteBatch.GraphicsDevice), Bounds, color);
        }

        public void ShowAlert(string text)
        {
            ShowAlert(AlertBounds, text, null);
        }

        public void ShowAlert(string text, Action afterClose)
        {
            ShowAlert(AlertBounds, text, afterClose);
        }

        public void ShowAlert(Rectangle bounds, string text)
        {
            ShowAlert(bounds, text, null);
        }

        /// <summary>
        /// A text box in front of every view; Select on its last page closes it.
        /// </summary>
        private void ShowAlert(Rectangle bounds, string text, Action afterClose)
        {
            WindowedTextView alert = null;
            alert = new WindowedTextView(AlertFont, bounds, new Color(75, 0, 150), Color.LightGray, new Color(75, 0, 150), () =>
            {
                alert.Deactivate();
                afterClose?.Invoke();
            }, text);
            ActiveViews.Add(alert);
        }

        public void SaveGameData(GameSaveData data)
        {
            StorageDevice.CreateFolder("Saves");
            using var stream = StorageDevice.OpenFile(SaveFilePath(data.Slot), FileMode.Create, FileAccess.Write);
            JsonSerializer.Serialize(stream, data, data.GetType());
        }

        /// <summary>
        /// The data saved in a slot, or empty data with that slot when nothing is stored there.
        /// </summary>
        public T LoadGameData<T>(int slot) where T : GameSaveData, new()
        {
            if (!StorageDevice.FileExists("", SaveFilePath(slot)))
            {
                return new T { Slot = slot, IsEmpty = true };
            }

            using var stream = StorageDevice.OpenFile(SaveFilePath(slot), FileMode.Open, FileAccess.Read);
            return JsonSerializer.Deserialize<T>(stream);
        }

        private static string SaveFilePath(int slot) => Path.Combine("Saves", $"Slot{slot}.json");

        /// <summary>
        /// The keys and buttons held down now.
        /// </summary>
        protected virtual IEnumerable<Key> ReadHeldKeys()
        {
            var keyboard = Keyboard.GetState();
            var gamePad = GamePad.GetState(PlayerIndex.One);
            return KeyMap.Where(entry => entry.KeyboardKey is Keys key ? keyboard.IsKeyDown(key) : gamePad.IsButtonDown(entry.Button))
                .Select(entry => entry.Key);
        }

        protected override void LoadContent()
        {
            spriteBatch = new SpriteBatch(GraphicsDevice);
        }

        protected override void Update(GameTime gameTime)
        {
            var held = ReadHeldKeys().ToHashSet();
            var pressed = held.Except(heldKeys).ToList();
            var released = heldKeys.Except(held).ToList();
            heldKeys = held;

            var views = ActiveViews.Items.Where(view => view.IsActive).ToList();
            for (var i = 0; i < views.Count; i++)
            {
                var view = views[i];
                var isFront = i == views.Count - 1;
                if (!view.IsActive || !(isFront || view.UpdateWhenNotFront))
                {
                    continue;
                }

                var getsKeys = isFront || view.QueueKeyPressesWhenNotFront;
                var scheme = view.ControlScheme ?? ControlScheme.Default;
                view.Update(gameTime, ToKeyTypes(getsKeys ? pressed : null, scheme), ToKeyTypes(getsKeys ? released : null, scheme));
            }

            ActiveViews.RemoveInactive();
            if (!ActiveViews.Any())
            {
                Exit();
            }

            base.Update(gameTime);
        }

        private static List<KeyType> ToKeyTypes(List<Key> keys, ControlScheme scheme)
        {
            return keys?.Where(scheme.ContainsKey).Select(key => scheme[key]).ToList() ?? new List<KeyType>();
        }

        protected override void Draw(GameTime gameTime)
        {
            GraphicsDevice.Clear(Color.Black);
            spriteBatch.Begin();
            foreach (var view in ActiveViews.Items.Where(view => view.IsActive))
            {
                view.Draw(spriteBatch);
            }

            spriteBatch.End();
            base.Draw(gameTime);
        }
    }

    /// <summary>
    /// The game's views, back to front. A view added is given the game and activated at once;
    /// views are removed only between frames, once inactive, so Items can be walked while views
    /// deactivate.
    /// </summary>
    public class ViewCollection : IEnumerable<IView>
    {
        private readonly Game game;
        private readonly List<IView> views = new List<IView>();

        public ViewCollection(Game game)
        {
            this.game = game;
        }

        /// <summary>
        /// A copy of the views, so callers may add views while they walk it.
        /// </summary>
        public IReadOnlyList<IView> Items => views.ToList();

        /// <summary>
        /// Null is ignored.
        /// </summary>
        public void Add(IView view)
        {
            if (view == null)
            {
                return;
            }

            view.WithGame(game);
            if (!views.Contains(view))
            {
                views.Add(view);
            }

            view.Activate();
        }

        public void AddRange(IEnumerable<IView> newViews)
        {
            foreach (var view in newViews)
            {
                Add(view);
            }
        }

        public void DeactivateAll()
        {
            foreach (var view in Items)
            {
                view.Deactivate();
            }
        }

        internal void RemoveInactive()
        {
            views.RemoveAll(view => !view.IsActive);
        }

        public IEnumerator<IView> GetEnumerator() => Items.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
