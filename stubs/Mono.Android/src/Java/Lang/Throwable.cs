// Stand-in for Java.Lang.Throwable of Mono.Android: how an exception thrown on the Java side reaches .NET.
namespace Java.Lang
{
    public class Throwable : Exception
    {
        public Throwable(string message) : base(message)
        {
        }
    }
}
