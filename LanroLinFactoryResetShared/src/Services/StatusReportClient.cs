/*
 * Receives status reports from a TCP server and passes each parsed report to a callback.
 * StartClient blocks: it connects, then polls the stream every 100 ms, reads whatever bytes are
 * available as one message, converts them and calls the callback. The loop runs until StopClient,
 * the cancellation token or a dead connection ends it. Because StartClient blocks, StopClient
 * takes effect only when called from another thread. Every failure leaves as a
 * StatusReportClientConnectionException, and the status returns to NotRunning on exit.
 */
using LanroLin.FactoryReset.Shared.Converter;
using LanroLin.FactoryReset.Shared.Exceptions;
using LanroLin.FactoryReset.Shared.Extentions;
using LanroLin.FactoryReset.Shared.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace LanroLin.FactoryReset.Shared.Services
{
    public class StatusReportClient : IDisposable
    {
        /// <summary>
        /// Client state.
        /// </summary>
        public ClientStatus ClientStatus { get; private set; } = ClientStatus.NotRunning;

        /// <summary>
        /// Set by StopClient, or by the loop itself on a dead connection; the receive loop checks
        /// it once per pass.
        /// </summary>
        private bool isCanceled;
        /// <summary>
        /// Starts the client (one time).
        /// </summary>
        /// <param name="ipAddress">Status Report TCP server IP adress.</param>
        /// <param name="port">Status Report TCP server port.</param>
        /// <param name="callback">Action function, which is called on successfully received and parsed <see cref="StatusReport"/> objects.</param>
        /// <param name="cancellationToken">CancellationToken to stop the client.</param>
        public void StartClient(string ipAddress, int port, Action<StatusReport> callback, CancellationToken cancellationToken)
        {
            try
            {
                // Only NotRunning and Starting allow a start; the rejection is thrown inside the
                // try, so it also leaves wrapped in StatusReportClientConnectionException.
                if (ClientStatus != ClientStatus.NotRunning && ClientStatus != ClientStatus.Starting)
                {
                    throw new StatusReportClientAlreadyStartedException(string.Format("Client is already running. ClientStatus: {0}", this.ClientStatus));
                }


                // The flag is reset before the status shows Starting, so a stop made while starting
                // is kept.
                this.isCanceled = false;
                this.ClientStatus = ClientStatus.Starting;

                IPAddress parsedIpAddress;
                if (!IPAddress.TryParse(ipAddress, out parsedIpAddress))
                {
                    throw new StatusReportClientParseIPException("Could not parse the IP of " + ipAddress);
                }

                var tcpClient = new TcpClient();
                tcpClient.ReceiveTimeout = 5 * 1000; // in ms
                tcpClient.SendTimeout = 5 * 1000; // in ms

                // Enable TCP keepalive, which is responsible for closing nonexistant/unreachable connections
                tcpClient.Client.SetKeepAlive(2000, 2000);

                // Connect blocks; a refused or unreachable host throws, and the outer catch wraps
                // the error.
                tcpClient.Connect(parsedIpAddress, port);

                var stream = tcpClient.GetStream();
                int cycle = 0;
                try
                {
                    while (!isCanceled && !cancellationToken.IsCancellationRequested)
                    {
                        ClientStatus = ClientStatus.Running;
                        if (stream.DataAvailable)
                        {
                            // Everything readable in one pass forms one message, read in 1024-byte
                            // chunks; reports that arrive close together are joined, and one
                            // report split across passes becomes two.
                            int readBufferSize = 1024;
                            List<byte> receivedBytes = new List<byte>();
                            int totalBytesRead = 0;
                            bool isMessageTooBig = false;

                            while (stream.DataAvailable && !isMessageTooBig)
                            {
                                // Read in the new packages
                                byte[] readBuffer = new byte[readBufferSize];
                                int numberOfBytesRead = stream.Read(readBuffer, 0, readBuffer.Length);
                                totalBytesRead += numberOfBytesRead;

                                if (totalBytesRead < 0)
                                {
                                    break;
                                }

                                receivedBytes.AddRange(readBuffer.Take(numberOfBytesRead));

                                // If message is longer than 10 KB it would overload the device and will never finish
                                if (totalBytesRead > 10 * 1024)
                                {
                                    isMessageTooBig = true;
                                }
                            }

                            if (isMessageTooBig)
                            {
                                // An oversized message is dropped; unread bytes stay in the stream
                                // and are read as a new message on the next pass. This jump also
                                // skips the sleep and the connection checks.
                                continue;
                            }
                                
                            var completeMessageString = ByteArrayConverter.ByteArrayToString(receivedBytes.ToArray());

                            try
                            {
                                // A report the converter cannot parse is dropped without notice;
                                // any other exception, including one from the callback, ends the
                                // loop.
                                var statusReport = StatusReportConverter.StringToStatusReport(completeMessageString);
                                callback(statusReport);
                            }
                            catch (StatusReportConverterException)
                            {
                            }
                        }

                        // Check keepalive each x seconds of non-active traffic
                        if(cycle >= 20)
                        {
                            // Runs every 20 passes, about every 2 s given the 100 ms sleep, and
                            // the counter then restarts.
                            if(!IsSocketActive(tcpClient.Client))
                            {
                                this.isCanceled = true;
                            }
                            cycle = 0;
                        }

                        if(!tcpClient.Client.Connected)
                        {
                            this.isCanceled = true;
                        }

                        Thread.Sleep(100);
                        cycle++;
                    }
                }
                catch (Exception exception)
                {
                    // Wrapped here and again by the outer catch, so the original error is the
                    // inner exception of the inner exception.
                    throw new StatusReportClientReceiveMessageException("Could not receive message", exception);
                }
                finally
                {
                    stream.Close();
                    tcpClient.Close();
                }
            }
            catch (Exception exception)
            {
                throw new StatusReportClientConnectionException(string.Format("Connection to host {0}:{1} aborted. See inner Exception.", ipAddress, port), exception);
            }
            finally
            {
                // Reset on every exit path, so the client can be started again.
                this.ClientStatus = ClientStatus.NotRunning;
            }
        }

        /// <summary>
        /// Stops the client.
        /// </summary>
        public void StopClient()
        {
            // A stop during Starting marks the client NotRunning and sets the flag; the loop then
            // exits at its first check.
            if (ClientStatus == ClientStatus.Starting)
            {
                ClientStatus = ClientStatus.NotRunning;
                this.isCanceled = true;
                return;
            }
            // From Running this only requests the stop, and the loop exits at its next check.
            // Calls while Stopping or NotRunning do nothing.
            if (ClientStatus != ClientStatus.NotRunning && ClientStatus != ClientStatus.Stopping)
            {
                this.ClientStatus = ClientStatus.Stopping;
                this.isCanceled = true;
            }
        }

        /// <summary>
        /// StartClient closes the socket and stream itself, so nothing is held here.
        /// </summary>
        public void Dispose()
        {
            //do nothing
        }

        // Simple check if socket could send a packet (read access)
        private static bool IsSocketActive(Socket socket)
        {
            try
            {
                if (!socket.Connected)
                {
                    return false;
                }

                int closedPollCount = 0;
                while (closedPollCount < 3)
                {
                    // Poll reports readable with nothing available when the peer has closed; three
                    // such results in a row, 1 ms each, count as a dead socket, and any other
                    // result ends the checking.
                    if (!(socket.Poll(1000, SelectMode.SelectRead) && (socket.Available == 0)))
                    {
                        break;
                    }
                    else
                    {
                        closedPollCount++;
                    }
                }

                if (closedPollCount >= 3)
                {
                    return false;
                }
                else
                {
                    //Send an empty packet for verification
                    socket.Send(new byte[0]);
                    return true;
                }
            }
            catch (SocketException)
            {
                // Failures while polling or sending count as an inactive socket.
                return false;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
