// A small working replacement of the Sixx framework, which can't be had: only what SpaceSomething calls.
using Sixx.Common.Constants;

namespace Sixx.Common.Extensions
{
    public static class DirectionExtensions
    {
        public static bool Contains(this Direction direction, Direction part)
        {
            return part != Direction.None && (direction & part) == part;
        }
    }
}
