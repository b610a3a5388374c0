/*
 * Names of tender types; Point is an alias equal to Points.
 */
namespace MelriVik.Omni.Domain.DataModel.Pos.TenderTypes
{
    public enum TenderTypeName
    {
        Cash,
        Card,
        LocalCurrency,
        Gift,
        Points,
        Point = Points
    }
}
