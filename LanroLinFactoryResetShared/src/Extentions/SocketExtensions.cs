/*
 * Turns on TCP keepalive for a socket with a given idle time and probe interval in milliseconds.
 * It packs three 4-byte values into a KeepAliveValues IOControl buffer and then sets the KeepAlive
 * socket option. Any exception makes it return false instead of throwing.
 */
using System;
using System.Net.Sockets;

namespace LanroLin.FactoryReset.Shared.Extentions
{
    public static class SocketExtensions
    {
        private const int bytesperlong = 4;
        private const int bitsperbyte = 8;
        
        public static bool SetKeepAlive(this Socket sock, ulong time, ulong interval)
        {
            try
            {
                // The buffer holds three 4-byte slots in this order: the on/off flag, the idle
                // time and the probe interval.
                byte[] optionInValue = new byte[bytesperlong * 3];
                const ulong onOff = 1UL;

                ulong[] input = new ulong[3];

                // If either value is zero, the off flag is sent, but both values are still packed.
                if (time == 0 || interval == 0) // 0 == Default on Windows
                    input[0] = 0; // off
                else
                    input[0] = onOff; // on

                input[1] = time; // time in ms
                input[2] = interval; // interval in ms

                // pack
                for (int i = 0; i < input.Length; i++)
                {
                    // Each value's low four bytes are written least significant first, so time
                    // 5000 (0x1388) fills bytes 4 to 7 with 0x88, 0x13, 0, 0. Higher bytes of the
                    // ulong are dropped.
                    optionInValue[i * bytesperlong + 3] = (byte)(input[i] >> (bitsperbyte * (bytesperlong - 1)) & 0xff);
                    optionInValue[i * bytesperlong + 2] = (byte)(input[i] >> (bitsperbyte * (bytesperlong - 2)) & 0xff);
                    optionInValue[i * bytesperlong + 1] = (byte)(input[i] >> (bitsperbyte * (bytesperlong - 3)) & 0xff);
                    optionInValue[i * bytesperlong + 0] = (byte)(input[i] >> (bitsperbyte * (bytesperlong - 4)) & 0xff);
                }

                var optionOutValue = BitConverter.GetBytes(0);

                sock.IOControl(IOControlCode.KeepAliveValues, optionInValue, optionOutValue);

                sock.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.KeepAlive, true);
            }
            catch (Exception)
            {
                // Errors can happen, when keepalive is not supported (OS is virtualized / WINE).
                return false;
            }

            return true;
        }
    }
}
