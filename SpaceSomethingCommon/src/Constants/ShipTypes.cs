/*
 * Ship kinds; Ship.Type defaults to Drill, while None is the enum's zero value.
 */
namespace SpaceSomething.Common.Constants
{
    public enum ShipTypes
    {
        None,
        Drill,
        Test
    }
}
