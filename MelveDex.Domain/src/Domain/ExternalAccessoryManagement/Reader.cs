/*
 * A read's request and reply; the reply holds the data as text together with its read type.
 */
namespace MelveDex.Domain.ExternalAccessoryManagement
{
    public class ReaderRequest
    {
        public ReadType ReadType { get; set; }
    }

    public class ReaderResponse
    {
        public string Data { get; set; }
        public ReadType ReadType { get; set; }
    }
}
