/*
 * Bit flags for cannon mounts, so Left | Right gives 5.
 */
using System;

namespace SpaceSomething.Common.Constants
{
    [Flags]
    public enum CannonSlots
    {
        None = 0,
        Left = 1,
        Middle = 2,
        Right = 4
    }
}
