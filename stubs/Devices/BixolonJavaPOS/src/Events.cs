// Stand-ins for the event listeners and events of Jpos.Events (JavaPOS SDK).
namespace Jpos.Events
{
    public interface IErrorListener
    {
        void ErrorOccurred(ErrorEvent errorEvent);
    }

    public interface IStatusUpdateListener
    {
        void StatusUpdateOccurred(StatusUpdateEvent statusUpdateEvent);
    }

    public interface IOutputCompleteListener
    {
        void OutputCompleteOccurred(OutputCompleteEvent outputCompleteEvent);
    }

    public interface IDirectIOListener
    {
        void DirectIOOccurred(DirectIOEvent directIoEvent);
    }

    /// <summary>
    /// Unlike JavaPOS's ErrorEvent, this one carries no error code, locus or response.
    /// </summary>
    public class ErrorEvent : Java.Lang.Object
    {
    }

    public class StatusUpdateEvent : Java.Lang.Object
    {
        public int Status { get; set; }
    }

    public class OutputCompleteEvent : Java.Lang.Object
    {
    }

    public class DirectIOEvent : Java.Lang.Object
    {
    }
}
