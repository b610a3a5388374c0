// Stand-in for Java.Util.Concurrent.Locks.ReentrantLock of Mono.Android: a lock its holding thread may take
// again. Unlike Java, Unlock is not tied to the thread that locked (awaits here resume on pool threads).
namespace Java.Util.Concurrent.Locks
{
    public class ReentrantLock : Java.Lang.Object
    {
        readonly SemaphoreSlim gate = new SemaphoreSlim(1, 1);
        Thread owner;
        int holds;

        public bool IsLocked => holds > 0;

        public void Lock()
        {
            if (owner != Thread.CurrentThread)
            {
                gate.Wait();
                owner = Thread.CurrentThread;
            }
            holds++;
        }

        public void Unlock()
        {
            if (--holds == 0)
            {
                owner = null;
                gate.Release();
            }
        }
    }
}
