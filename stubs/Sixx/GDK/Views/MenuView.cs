// A small working replacement of the Sixx framework, which can't be had: only what SpaceSomething calls.
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Sixx.Common.Controls;
using Sixx.Framework.GDK.Architecture;
using Sixx.Framework.GDK.Constants;

namespace Sixx.Framework.GDK.Controls.Views
{
    /// <summary>
    /// Shows a Menu: its title, then its options. Up and Down (Left and Right when horizontal)
    /// move over the enabled options, Select runs an option or opens its sub-menu, and Back
    /// leaves a sub-menu, else runs the menu's cancel handler, else closes the view when
    /// CloseOnBack is set.
    /// </summary>
    public class MenuView : View
    {
        private readonly Stack<Menu> openSubMenus = new Stack<Menu>();

        public MenuView(Menu menu, SpriteFont font, Rectangle bounds, Color textColor, Color selectedTextColor)
        {
            Menu = menu;
            Font = font;
            Bounds = bounds;
            TextColor = textColor;
            SelectedTextColor = selectedTextColor;
        }

        public Menu Menu { get; set; }

        public SpriteFont Font { get; set; }

        public Color TextColor { get; set; }

        public Color SelectedTextColor { get; set; }

        public SoundEffect MenuChangeSound { get; set; }

        public SoundEffect MenuSelectedSound { get; set; }

        public bool CloseOnBack { get; set; } = true;

        public Orientation Orientation { get; set; }

        /// <summary>
        /// The space between two options laid out side by side.
        /// </summary>
        public float SpacerLength { get; set; } = 20f;

        private Menu CurrentMenu => openSubMenus.Count > 0 ? openSubMenus.Peek() : Menu;

        public void CloseMenu()
        {
            openSubMenus.Clear();
            Deactivate();
        }

        public override void Update(GameTime gameTime, IList<KeyType> pressedKeys, IList<KeyType> releasedKeys)
        {
            var menu = CurrentMenu;
            if (menu == null || menu.Options.Count == 0)
            {
                return;
            }

            if (menu.SelectedIndex < 0)
            {
                menu.Options.FirstOrDefault(option => option.Enabled)?.IsSelected = true;
            }

            var horizontal = Orientation == Orientation.Horizontal;
            if (pressedKeys.Contains(horizontal ? KeyType.Left : KeyType.Up))
            {
                Move(menu, -1);
            }

            if (pressedKeys.Contains(horizontal ? KeyType.Right : KeyType.Down))
            {
                Move(menu, 1);
            }

            if (pressedKeys.Contains(KeyType.Select))
            {
                Choose(menu);
            }
            else if (pressedKeys.Contains(KeyType.Back))
            {
                GoBack();
            }
        }

        /// <summary>
        /// Selects the next enabled option in the step's direction, going round at the ends.
        /// </summary>
        private void Move(Menu menu, int step)
        {
            var count = menu.Options.Count;
            var current = Math.Max(0, menu.SelectedIndex);
            for (var i = 1; i < count; i++)
            {
                var candidate = menu.Options[((current + (step * i)) % count + count) % count];
                if (candidate.Enabled)
                {
                    menu.Options.ForEach(option => option.IsSelected = false);
                    candidate.IsSelected = true;
                    MenuChangeSound?.Play();
                    return;
                }
            }
        }

        private void Choose(Menu menu)
        {
            var option = menu.SelectedIndex >= 0 ? menu.Options[menu.SelectedIndex] : null;
            if (option == null || !option.Enabled)
            {
                return;
            }

            MenuSelectedSound?.Play();
            if (option.SubMenu != null)
            {
                openSubMenus.Push(option.SubMenu);
            }
            else
            {
                option.Selected?.Invoke(option, EventArgs.Empty);
            }
        }

        private void GoBack()
        {
            if (openSubMenus.Count > 0)
            {
                openSubMenus.Pop();
            }
            else if (Menu.Cancelled != null)
            {
                Menu.Cancelled(this, EventArgs.Empty);
            }
            else if (CloseOnBack)
            {
                Deactivate();
            }
        }

        public override void Draw(SpriteBatch spriteBatch)
        {
            var menu = CurrentMenu;
            if (menu == null)
            {
                return;
            }

            var position = new Vector2(Bounds.X, Bounds.Y);
            spriteBatch.DrawString(Font, menu.Title, position, TextColor);
            position.Y += Font.MeasureString(menu.Title).Y;
            foreach (var option in menu.Options)
            {
                var color = option.IsSelected ? SelectedTextColor : option.Enabled ? TextColor : TextColor * 0.5f;
                spriteBatch.DrawString(Font, option.Text, position, color);
                if (Orientation == Orientation.Horizontal)
                {
                    position.X += Font.MeasureString(option.Text).X + SpacerLength;
                }
                else
                {
                    position.Y += Font.LineSpacing;
                }
            }
        }
    }

    /// <summary>
    /// A view that shows the Menu its subclass sets.
    /// </summary>
    public class SelectionView : MenuView
    {
        public SelectionView(SpriteFont font, Rectangle bounds, Color textColor, Color selectedTextColor)
            : base(null, font, bounds, textColor, selectedTextColor)
        {
        }
    }
}
