/*
 * Delivery modes, from unreliable through sequenced to reliable and ordered.
 */
namespace FlyingWormConsole3.LiteNetLib
{
    public enum SendOptions
    {
        Unreliable = 0,
        ReliableUnordered = 1,
        Sequenced = 2,
        ReliableOrdered = 3
    }
}
