// Stand-in for Zebra.Sdk.Comm.Connection of the Zebra Link-OS SDK.
namespace Zebra.Sdk.Comm
{
    public interface Connection
    {
        bool Connected { get; }

        void Open();

        void Close();

        void Write(byte[] data);

        byte[] SendAndWaitForResponse(byte[] dataToSend, int initialResponseTimeout, int maxTimeoutForRead);
    }
}
