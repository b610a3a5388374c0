namespace MelriVik.Omni.Infrastructure.Data.Omniservice.Base
{
    /// <summary>
    /// Server utility operations.
    /// </summary>
    public class UtilityRepository : BaseRepository
    {
        /// <summary>
        /// Asks the server for its answer to a ping, waiting at most timeout seconds; the answer is
        /// a non-empty text when the server is up.
        /// </summary>
        public string Ping(int timeout)
        {
            timeoutSeconds = timeout;
            return PostData<string>(new { }, "Ping");
        }
    }
}
