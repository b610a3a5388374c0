/*
 * Levels of a Log entry: All, Debug, Information, Error, numbered 0 to 3.
 */
namespace MelriVik.Omni.Domain.DataModel.Pos.Log
{
    public enum LogLevel
    {
        All,
        Debug,
        Information,
        Error
    }
}
