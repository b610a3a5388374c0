// Stand-in for Java.Interop.IJavaPeerable.
namespace Java.Interop
{
    /// <summary>
    /// Carries only two members of the real interface.
    /// </summary>
    public interface IJavaPeerable : IDisposable
    {
        JniPeerMembers JniPeerMembers { get; }
        JniObjectReference PeerReference { get; }
    }
}
