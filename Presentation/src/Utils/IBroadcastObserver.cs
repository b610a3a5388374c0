/*
 * Contract through which PosFragment and other observers receive broadcast intents.
 */
using Android.Content;

namespace Presentation.Utils
{
    public interface IBroadcastObserver
    {
        void BroadcastReceived(Intent intent);
    }
}
