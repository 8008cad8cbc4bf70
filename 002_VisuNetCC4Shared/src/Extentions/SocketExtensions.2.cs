using System;
using System.Text;
using System.Net.Sockets;
using System.Net.NetworkInformation;

namespace VisuNetCC4.Shared.Extentions
{
    public static class SocketExtensions
    {
        private const int bytesperlong = 4; // 32 / 8
        private const int bitsperbyte = 8;
        /// <summary>
        /// Keep-alive is switched on only when both time and interval are nonzero; a zero in either
        /// turns it off. Returns false instead of throwing if the socket rejects the call.
        /// </summary>
        public static bool SetKeepAlive(this Socket sock, ulong time, ulong interval)

        {

            /* the native structure

            struct tcp_keepalive {

            u_long onoff;

            u_long keepalivetime;

            u_long keepaliveinterval;  }; */
            try
            {
                // marshal the equivalent of the native structure into a byte array
                byte[] rawBytes = new byte[bytesperlong * 3];
                ulong[] inValue = new ulong[3];


                if ((time == 0) || (interval == 0))
                    inValue[0] = 0;         // disable keep-alive
                else
                    inValue[0] = (ulong)1;  // enable keep-alive

                // Only the low 32 bits of each value are written, so values above 4294967295 are
                // silently truncated.
                inValue[1] = (ulong)time;
                inValue[2] = (ulong)interval;
                // Each value is written little-endian into 4 bytes; for example, time 5000
                // (0x1388) becomes 88 13 00 00.
                for (int i = 0; i < inValue.Length; i++)
                {
                    rawBytes[i * bytesperlong + 3] = (byte)((inValue[i] >> ((bytesperlong - 1) * bitsperbyte)) & 0xff);
                    rawBytes[i * bytesperlong + 2] = (byte)((inValue[i] >> ((bytesperlong - 2) * bitsperbyte)) & 0xff);
                    rawBytes[i * bytesperlong + 1] = (byte)((inValue[i] >> ((bytesperlong - 3) * bitsperbyte)) & 0xff);
                    rawBytes[i * bytesperlong + 0] = (byte)((inValue[i] >> ((bytesperlong - 4) * bitsperbyte)) & 0xff);
                }

                // write SIO_VALS to the control channel

                byte[] outValue = BitConverter.GetBytes((int)0);
                sock.IOControl(IOControlCode.KeepAliveValues, rawBytes, outValue);
                // This runs after the IOControl call, so if that call throws, the socket option is
                // never set.
                sock.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.KeepAlive, true);
            }
            catch (Exception)
            {
                return false;
            }

            return true;
        }
    }

}
