/*
 * Connects StatusReportClient to a loopback TCP listener that SendReports serves on a background
 * task. SendReports accepts the one connection, sends text that is not a report, then repeats a
 * valid report until the received task completes or the token is cancelled. The client's callback
 * records the report and cancels the shared token, which is what ends StartClient. The test then
 * checks the report's fields and that the client is back to NotRunning.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using LanroLin.FactoryReset.Shared.Exceptions;
using LanroLin.FactoryReset.Shared.Models;
using LanroLin.FactoryReset.Shared.Services;
using Xunit;

namespace VisuNetCC4.Tests.FactoryReset
{
    public class StatusReportClientTests
    {
        [Fact]
        public async Task ReportFromTheDeviceReachesTheCallbackPastABadOne()
        {
            // Port 0 lets the system choose a free port, which is read back after Start.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            var client = new StatusReportClient();
            var received = new TaskCompletionSource<StatusReport>();
            // The source cancels itself after ten seconds, so the client and the device loop stop
            // even if no report ever arrives.
            using (var cancel = new CancellationTokenSource(TimeSpan.FromSeconds(10)))
            {
                try
                {
                    listener.Start();
                    var port = ((IPEndPoint)listener.LocalEndpoint).Port;
                    // The device side runs on its own task because AcceptTcpClient blocks until
                    // the client connects.
                    var device = Task.Run(() => SendReports(listener, received.Task, cancel.Token));

                    // An unparsable address is refused whatever state a new client is in.
                    Assert.Throws<StatusReportClientConnectionException>(() => client.StartClient("no address", port, r => { }, cancel.Token));
                    // StartClient blocks while it runs, so it goes on a task that is awaited under
                    // a time limit.
                    var run = Task.Run(() => client.StartClient("127.0.0.1", port, r =>
                    {
                        received.TrySetResult(r);
                        cancel.Cancel();
                    }, cancel.Token));

                    // The fifteen-second delay only bounds the wait: the assertion fails unless
                    // the client ended first, and awaiting run then raises any exception it threw.
                    Assert.Same(run, await Task.WhenAny(run, Task.Delay(TimeSpan.FromSeconds(15))));
                    await run;
                    // The device loop sees the completed task within its 300 ms wait and must
                    // finish within five seconds.
                    Assert.Same(device, await Task.WhenAny(device, Task.Delay(TimeSpan.FromSeconds(5))));
                    Assert.True(received.Task.IsCompleted);
                    var report = await received.Task;
                    Assert.Equal(40, report.Percent);
                    Assert.Equal("Copying", report.Message);
                    Assert.Equal(ClientStatus.NotRunning, client.ClientStatus);
                }
                finally
                {
                    cancel.Cancel();
                    listener.Stop();
                }
            }
        }

        /// <summary>
        /// Serves one client by sending a bad message first, then the good report every 300 ms
        /// until told to stop.
        /// </summary>
        private static void SendReports(TcpListener listener, Task received, CancellationToken cancel)
        {
            using (var connection = listener.AcceptTcpClient())
            {
                var stream = connection.GetStream();
                var bad = Encoding.UTF8.GetBytes("not a report");
                // The fields are separated by semicolons: type 1, 40 percent, step 3, step 2 of 5,
                // and the message Copying.
                var good = Encoding.UTF8.GetBytes("1;40;3;2;5;Copying");
                stream.Write(bad, 0, bad.Length);

                // Repeated, so a report that arrives stuck to the bad one is followed by one on its own.
                while (!received.Wait(300) && !cancel.IsCancellationRequested)
                {
                    try
                    {
                        stream.Write(good, 0, good.Length);
                    }
                    catch (IOException)
                    {
                        // A write fails once the client has closed the connection, and that ends
                        // the device loop without failing the test.
                        return;
                    }
                }
            }
        }
    }
}
