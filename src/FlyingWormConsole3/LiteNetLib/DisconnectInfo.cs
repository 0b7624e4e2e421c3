using FlyingWormConsole3.LiteNetLib.Utils;

namespace FlyingWormConsole3.LiteNetLib
{
    /// <summary>
    /// A struct, so copies share only the AdditionalData reader.
    /// </summary>
    public struct DisconnectInfo
    {
        public DisconnectReason Reason;
        public int SocketErrorCode;

        /// <summary>
        /// Additional data (non null if reason is RemoteConnectionClose)
        /// </summary>
        public NetDataReader AdditionalData;
    }
}
