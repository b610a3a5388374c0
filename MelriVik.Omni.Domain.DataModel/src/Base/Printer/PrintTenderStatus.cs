/*
 * Gives a tender's state for printing: none, open, finished or invalid.
 */
namespace MelriVik.Omni.Domain.DataModel.Base.Printer
{
    public enum PrintTenderStatus
    {
        None = 0,
        Open = 1,
        Finished = 2,
        Invalid = 3
    }
}
