/*
 * Names the four crystal colours, with fixed integer values.
 */
namespace SpaceSomething;

public enum CrystalTypes
{
    Red = 0,
    Pink = 1,
    Orange = 2,
    Green = 3
}
