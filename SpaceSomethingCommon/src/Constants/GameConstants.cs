/*
 * Ship width and height of 64, internal to this assembly; Ship uses both for drawing and for
 * movement bounds.
 */
namespace SpaceSomething.Common.Constants
{
    public class GameConstants
    {
        internal const int ShipWidth = 64;
        internal const int ShipHeight = 64;
    }
}
