/*
 * Checks the ContainsID extension on TriedItemsStruct lists, and a round trip of an
 * INetSerializable through the AdditionalData reader of a DisconnectInfo.
 */
using System.Collections.Generic;
using FlyingWormConsole3.LiteNetLib;
using FlyingWormConsole3.LiteNetLib.Utils;
using NetDataReader = LiteNetLib.Utils.NetDataReader;
using NetDataWriter = LiteNetLib.Utils.NetDataWriter;
using Xunit;

public class DataTests
{
    [Fact]
    public void ContainsIdFindsOnlyListedIds()
    {
        var tried = new List<TriedItemsStruct> { new TriedItemsStruct("sword", 0, 1), new TriedItemsStruct("shield", 3, 0) };

        Assert.True(tried.ContainsID("shield"));
        // The match is case-sensitive, and an empty list finds nothing.
        Assert.False(tried.ContainsID("Shield"));
        Assert.False(new List<TriedItemsStruct>().ContainsID("sword"));
    }

    private class Score : INetSerializable
    {
        public int points;
        public string player;

        public void Serialize(NetDataWriter writer)
        {
            writer.Put(points);
            writer.Put(player);
        }

        /// <summary>
        /// Reads the fields in the order Serialize wrote them; reading them in another order would
        /// misread the bytes.
        /// </summary>
        public void Desereialize(NetDataReader reader)
        {
            points = reader.GetInt();
            player = reader.GetString();
        }
    }

    [Fact]
    public void SerializableReadsBackFromDisconnectInfo()
    {
        var writer = new NetDataWriter();
        new Score { points = 42, player = "ann" }.Serialize(writer);
        // The reader is built over the writer's bytes, so AdditionalData yields exactly what
        // Serialize put.
        var info = new DisconnectInfo { Reason = DisconnectReason.RemoteConnectionClose, AdditionalData = new NetDataReader(writer) };

        var read = new Score();
        read.Desereialize(info.AdditionalData);

        Assert.Equal(42, read.points);
        Assert.Equal("ann", read.player);
    }
}
