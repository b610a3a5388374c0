// Stand-in for Jpos.JposException of the JavaPOS SDK.
namespace Jpos
{
    public class JposException : Exception
    {
        public JposException(string message) : base(message)
        {
        }
    }
}
