/*
 * Exposes the log repository asynchronously. Saving and reading each run the synchronous
 * repository call on a thread-pool task through Task.Run and await it. The service holds only the
 * repository given at construction.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using MelriVik.Omni.Domain.DataModel.Pos.Log;

namespace MelriVik.Omni.Domain.Services.Pos.Log
{
    public class LogService
    {
        private ILogRepository iRepository;

        public LogService(ILogRepository iRepository)
        {
            this.iRepository = iRepository;
        }

        public async Task SaveAsync(DataModel.Pos.Log.Log log)
        {
            await Task.Run(() => iRepository.Save(log));
        }

        /// <summary>
        /// The entries of the level and type, as the repository selects them.
        /// </summary>
        public async Task<List<DataModel.Pos.Log.Log>> GetAsync(LogLevel logLevel, LogType logType)
        {
            return await Task.Run(() => iRepository.Get(logLevel, logType));
        }
    }
}
