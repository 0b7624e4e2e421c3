/*
 * Names why a connection ended, from socket errors to explicit disconnects.
 */
namespace FlyingWormConsole3.LiteNetLib
{
    public enum DisconnectReason
    {
        SocketReceiveError = 0,
        ConnectionFailed,
        Timeout,
        SocketSendError,
        RemoteConnectionClose,
        DisconnectPeerCalled
    }
}
