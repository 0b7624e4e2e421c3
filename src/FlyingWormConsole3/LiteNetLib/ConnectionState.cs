/*
 * Lists the three connection states: in progress, connected, or disconnected.
 */
namespace FlyingWormConsole3.LiteNetLib
{
    public enum ConnectionState
    {
        InProgress   = 0,
        Connected    = 1,
        Disconnected = 2
    }
}
