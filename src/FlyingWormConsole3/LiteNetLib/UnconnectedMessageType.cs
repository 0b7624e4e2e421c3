/*
 * Kinds of unconnected message: default, discovery request, or discovery response.
 */
namespace FlyingWormConsole3.LiteNetLib
{
    public enum UnconnectedMessageType
    {
        Default = 0,
        DiscoveryRequest,
        DiscoveryResponse
    }
}
