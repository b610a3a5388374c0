/*
 * Stores log entries and reads them back filtered by level and type.
 */
using System.Collections.Generic;
using MelriVik.Omni.Domain.DataModel.Pos.Log;

namespace MelriVik.Omni.Domain.Services.Pos.Log
{
    public interface ILogRepository
    {
        void Save(DataModel.Pos.Log.Log log);
        List<DataModel.Pos.Log.Log> Get(LogLevel logLevel, LogType logType);
    }
}
