using System;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using DevExpress.Mvvm;
using LanroLin.FactoryReset.Shared;
using VisuNetCC4.Messages;
using VisuNetCC4.Models;
using VisuNetCC4.Models.Messages;
using VisuNetCC4.Services;
using Xunit;

namespace VisuNetCC4.Tests.App
{
    [Collection("App")]
    public class FactoryResetProgressTests
    {
        [Fact]
        public async Task ProgressReportsReachTheDeviceViewUntilTheDeviceIsBack()
        {
            var listener = new TcpListener(IPAddress.Loopback, FactoryResetSharedConstants.STATUS_REPORT_HOST_PORT);
            listener.Start();
            try
            {
                var messenger = new Messenger();
                var received = new TaskCompletionSource<FactoryResetNotificationMessage>();
                // TrySetResult keeps only the first notification and ignores any later ones
                // without throwing.
                messenger.Register<FactoryResetNotificationMessage>(this, m => received.TrySetResult(m));
                var resets = new FactoryResetStateService(messenger);
                var device = new XmlRMDevice("127.0.0.1", 8023);

                resets.Start(device, "Apply image");
                using (var connection = await listener.AcceptTcpClientAsync())
                {
                    var report = Encoding.UTF8.GetBytes("1;40;3;2;5;Copying");
                    connection.GetStream().Write(report, 0, report.Length);
                    // Racing the message against a ten second delay makes a missing report fail
                    // the assertion instead of hanging the test.
                    Assert.Same(received.Task, await Task.WhenAny(received.Task, Task.Delay(TimeSpan.FromSeconds(10))));
                }

                var message = await received.Task;
                // The action text given to Start comes back in ActionType; percent 40 and the
                // message "Copying" come from the report written above.
                Assert.Equal(("Apply image", 40, "Copying"), (message.ActionType, message.StatusReport.Percent, message.StatusReport.Message));
                Assert.True(resets.IsInsideFactoryResetState("127.0.0.1"));

                // Still online right after the script was sent: the reset goes on.
                messenger.Send(new StatusChangedMessage { RmDevice = device, Status = ConnectionStatus.Online });
                Assert.True(resets.IsInsideFactoryResetState("127.0.0.1"));
                // Only an Online status that follows a FactoryReset status ends the state.
                messenger.Send(new StatusChangedMessage { RmDevice = device, Status = ConnectionStatus.FactoryReset });
                messenger.Send(new StatusChangedMessage { RmDevice = device, Status = ConnectionStatus.Online });
                Assert.False(resets.IsInsideFactoryResetState("127.0.0.1"));
            }
            finally
            {
                // Stopping in finally frees the fixed port even when an assertion fails, so later
                // tests can bind to it.
                listener.Stop();
            }
        }
    }
}
