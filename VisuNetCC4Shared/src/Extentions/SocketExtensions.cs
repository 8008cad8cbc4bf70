/*
 * Turns on TCP keep-alive for a socket with a custom idle time and probe interval. It packs three
 * 32-bit little-endian fields (on/off, time, interval) into the buffer that Windows'
 * SIO_KEEPALIVE_VALS control expects, where both times are in milliseconds. It then sets the
 * standard KeepAlive option and reports failure as false rather than throwing.
 */
using System;
using System.Net.Sockets;
using System.Text;

namespace VisuNetCC4.Shared.Extentions
{
    public static class SocketExtensions
    {
        private const int BYTESPERLONG = 4;
        private const int BITSPERBYTE = 8;

        //https://msdn.microsoft.com/en-us/library/system.net.sockets.ioctlcode(v=vs.110).aspx
        //https://stackoverflow.com/questions/1387459/how-to-check-if-tcp-connection-is-closed-in-c-sharp
        public static bool SetKeepAlive(this Socket sock, ulong time, ulong interval)
        {
            try
            {
                // Array to hold input values.
                var input = new byte[BYTESPERLONG * 3];

                // Pack input into byte struct.
                ulong[] inValue = new ulong[] { (time == 0 || interval == 0) ? 0UL : 1UL, time, interval };
                // Only the low 4 bytes of each value are written, so values above uint.MaxValue
                // are cut short. For example, time 5000 (0x1388) becomes bytes 88 13 00 00.
                for (var i = 0; i < inValue.Length; i++)
                {
                    input[(i * BYTESPERLONG) + 3] = (byte)((inValue[i] >> ((BYTESPERLONG - 1) * BITSPERBYTE)) & 0xff);
                    input[(i * BYTESPERLONG) + 2] = (byte)((inValue[i] >> ((BYTESPERLONG - 2) * BITSPERBYTE)) & 0xff);
                    input[(i * BYTESPERLONG) + 1] = (byte)((inValue[i] >> ((BYTESPERLONG - 3) * BITSPERBYTE)) & 0xff);
                    input[(i * BYTESPERLONG) + 0] = (byte)((inValue[i] >> ((BYTESPERLONG - 4) * BITSPERBYTE)) & 0xff);
                }

                // Create bytestruct for result (bytes pending on server socket).
                var result = BitConverter.GetBytes(0);

                // Write SIO_VALS to Socket IOControl.
                sock.IOControl(IOControlCode.KeepAliveValues, input, result);
                sock.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.KeepAlive, true);
            }
            catch (Exception)
            {
                // Any error from the control call or the option setter, for example on a platform
                // without this control code, ends up here as false.
                return false;
            }
            return true;
        }
    }
}
