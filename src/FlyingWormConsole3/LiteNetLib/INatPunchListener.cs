/*
 * Receives NAT introduction callbacks: a request with local and remote endpoints, and a success.
 */
namespace FlyingWormConsole3.LiteNetLib
{
    public interface INatPunchListener
    {
        void OnNatIntroductionRequest(NetEndPoint localEndPoint, NetEndPoint remoteEndPoint, string token);
        void OnNatIntroductionSuccess(NetEndPoint targetEndPoint, string token);
    }
}
