// Stand-in for Com.Pax.Dal.Exceptions.ChannelException of the PAX Dal SDK.
namespace Com.Pax.Dal.Exceptions
{
    public class ChannelException : Exception
    {
        public ChannelException(string message) : base(message)
        {
        }
    }
}
