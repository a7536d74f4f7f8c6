// A small working replacement of the Sixx framework, which can't be had: only what SpaceSomething calls.
namespace Sixx.Common.Controls
{
    /// <summary>
    /// A titled list of options. The menu keeps the MenuOptions it was given, so options added
    /// to that list later still show.
    /// </summary>
    public class Menu
    {
        public Menu(string title, MenuOptions options)
            : this(title, options, null)
        {
        }

        public Menu(string title, MenuOptions options, EventHandler cancelled)
        {
            Title = title;
            Options = options;
            Cancelled = cancelled;
        }

        public string Title { get; set; }

        public MenuOptions Options { get; }

        /// <summary>
        /// Runs when Back is pressed on this menu while it is the top one.
        /// </summary>
        public EventHandler Cancelled { get; set; }

        /// <summary>
        /// The index of the selected option, or -1 when none is selected.
        /// </summary>
        public int SelectedIndex => Options.FindIndex(option => option.IsSelected);
    }

    public class MenuOption
    {
        public MenuOption(string text, bool enabled, EventHandler selected)
        {
            Text = text;
            Enabled = enabled;
            Selected = selected;
        }

        public MenuOption(string text, bool enabled, Menu subMenu)
        {
            Text = text;
            Enabled = enabled;
            SubMenu = subMenu;
        }

        public string Text { get; set; }

        public bool Enabled { get; set; }

        public bool IsSelected { get; set; }

        public EventHandler Selected { get; }

        public Menu SubMenu { get; }
    }

    public class MenuOptions : List<MenuOption>
    {
        /// <summary>
        /// A new empty list every time.
        /// </summary>
        public static MenuOptions Empty => new MenuOptions();
    }
}
