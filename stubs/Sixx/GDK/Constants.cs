// A small working replacement of the Sixx framework, which can't be had: only what SpaceSomething calls.
namespace Sixx.Framework.GDK.Constants
{
    /// <summary>
    /// What a key means to a view; a view's ControlScheme turns keys into these.
    /// </summary>
    public enum KeyType
    {
        Up,
        Down,
        Left,
        Right,
        Select,
        Back,
        Menu,
        Pause,
        Shield,
        MoveUp,
        MoveDown,
        MoveLeft,
        MoveRight,
        ShootUp,
        ShootDown,
        ShootLeft,
        ShootRight,
        Enter,
        Deactivate
    }

    /// <summary>
    /// Keyboard keys carry the names of MonoGame's Keys; game-pad buttons those of its Buttons,
    /// with "Button" before the plain letters and Start.
    /// </summary>
    public enum Key
    {
        W,
        A,
        S,
        D,
        Up,
        Down,
        Left,
        Right,
        Escape,
        Space,
        Enter,
        Back,
        Tab,
        DPadUp,
        DPadDown,
        DPadLeft,
        DPadRight,
        ButtonA,
        ButtonB,
        ButtonX,
        ButtonY,
        ButtonStart,
        RightTrigger
    }

    public enum Orientation
    {
        Vertical,
        Horizontal
    }
}

namespace Sixx.Framework.GDK.Controls
{
    using Sixx.Framework.GDK.Constants;

    /// <summary>
    /// Which KeyType each key gives in a view; filled with a collection initialiser.
    /// </summary>
    public class ControlScheme : Dictionary<Key, KeyType>
    {
        /// <summary>
        /// The keys of views that set no scheme of their own, such as the menus.
        /// </summary>
        public static ControlScheme Default { get; } = new ControlScheme
        {
            { Key.Up, KeyType.Up },
            { Key.Down, KeyType.Down },
            { Key.Left, KeyType.Left },
            { Key.Right, KeyType.Right },
            { Key.Enter, KeyType.Select },
            { Key.Space, KeyType.Select },
            { Key.Escape, KeyType.Back },
            { Key.Back, KeyType.Back },
            { Key.Tab, KeyType.Menu },
            { Key.DPadUp, KeyType.Up },
            { Key.DPadDown, KeyType.Down },
            { Key.DPadLeft, KeyType.Left },
            { Key.DPadRight, KeyType.Right },
            { Key.ButtonA, KeyType.Select },
            { Key.ButtonB, KeyType.Back },
            { Key.ButtonStart, KeyType.Menu },
        };
    }
}
