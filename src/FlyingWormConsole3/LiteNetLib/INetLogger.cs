/*
 * Writes a network log message in a given console color, with arguments.
 */
using System;

namespace FlyingWormConsole3.LiteNetLib
{
    public interface INetLogger
    {
        void WriteNet(ConsoleColor color, String str, params object[] args);
    }
}
