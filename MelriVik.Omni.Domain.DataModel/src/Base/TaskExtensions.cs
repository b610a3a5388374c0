using System;
using System.Threading.Tasks;

namespace MelriVik.Omni.Domain.DataModel.Base
{
    public static class TaskExtensions
    {
        /// <summary>
        /// Throws TimeoutException when the task has not finished within the given milliseconds.
        /// </summary>
        public static Task<T> TimeoutAfter<T>(this Task<T> task, int millisecondsTimeout)
        {
            return task.WaitAsync(TimeSpan.FromMilliseconds(millisecondsTimeout));
        }
    }
}
