/*
 * The LogType of a Log entry, with three members numbered 0 to 2.
 */
namespace MelriVik.Omni.Domain.DataModel.Pos.Log
{
    public enum LogType
    {
        File,
        System,
        WriteToSessionAndDevice
    }
}
