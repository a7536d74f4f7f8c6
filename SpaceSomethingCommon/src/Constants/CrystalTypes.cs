/*
 * Crystal colours, valued 0 to 3 from Red to Green in declaration order.
 */
namespace SpaceSomething.Common.Constants
{
    public enum CrystalTypes
    {
        Red,
        Pink,
        Orange,
        Green
    }
}
