/*
 * Types that write themselves to a NetDataWriter and read back from a NetDataReader.
 */
namespace FlyingWormConsole3.LiteNetLib.Utils
{
    public interface INetSerializable
    {
        void Serialize(NetDataWriter writer);
        void Desereialize(NetDataReader reader);
    }
}
