/*
 * Cannon kinds stored in CannonSaveData.CannonType, with None as the default value.
 */
namespace SpaceSomething.Common.Constants
{
    public enum CannonTypes
    {
        None,
        Gun,
        Laser
    }
}
