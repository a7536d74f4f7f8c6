// A small working replacement of the Sixx framework, which can't be had: only what SpaceSomething calls.
namespace Sixx.Common.Constants
{
    /// <summary>
    /// A side or a direction of travel; the diagonals are two flags together.
    /// </summary>
    [Flags]
    public enum Direction
    {
        None = 0,
        Up = 1,
        Down = 2,
        Left = 4,
        Right = 8,
        LeftUp = Left | Up,
        RightUp = Right | Up,
        LeftDown = Left | Down,
        RightDown = Right | Down
    }

    /// <summary>
    /// The default (0) value is neither Equal nor NotEqual.
    /// </summary>
    public enum EqualityType
    {
        Unknown = 0,
        Equal,
        NotEqual
    }
}
