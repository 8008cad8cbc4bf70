// Plain stand-in for the ActiveX VNC viewer control (its Windows Forms wrapper
// and event shapes). It does not speak VNC or show the remote screen: ConnectAsyncEx opens a TCP
// connection to host:port, and Connecting, ConnectedEvent and Disconnected follow that socket.
using System;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using ViewerX;

namespace AxViewerX
{
    public delegate void _ISmartCodeVNCViewerEvents_ConnectionAcceptedEventHandler(object sender, _ISmartCodeVNCViewerEvents_ConnectionAcceptedEvent e);

    public delegate void _ISmartCodeVNCViewerEvents_AuthenticationFailedEventHandler(object sender, _ISmartCodeVNCViewerEvents_AuthenticationFailedEvent e);

    public delegate void _ISmartCodeVNCViewerEvents_OnDisableRemoteInputChangedEventHandler(object sender, _ISmartCodeVNCViewerEvents_OnDisableRemoteInputChangedEvent e);

    public class _ISmartCodeVNCViewerEvents_ConnectionAcceptedEvent
    {
        public string bstrServerAddress;

        public _ISmartCodeVNCViewerEvents_ConnectionAcceptedEvent(string bstrServerAddress)
        {
            this.bstrServerAddress = bstrServerAddress;
        }
    }

    public class _ISmartCodeVNCViewerEvents_AuthenticationFailedEvent
    {
    }

    public class _ISmartCodeVNCViewerEvents_OnDisableRemoteInputChangedEvent
    {
        public bool remoteInputEnabled;

        public _ISmartCodeVNCViewerEvents_OnDisableRemoteInputChangedEvent(bool remoteInputEnabled)
        {
            this.remoteInputEnabled = remoteInputEnabled;
        }
    }

    /// <summary>
    /// The viewer. The events are raised through the synchronization context of the thread that
    /// called ConnectAsyncEx (the UI thread). ConnectionAccepted (listen mode), AuthenticationFailed
    /// and OnDisableRemoteInputChanged need the VNC protocol, so they are never raised here.
    /// </summary>
    public class AxViewerX : Control
    {
        private readonly object sync = new object();
        private TcpClient connection;

        public event EventHandler ConnectedEvent;

        public event EventHandler Connecting;

        public event EventHandler Disconnected;

        public event _ISmartCodeVNCViewerEvents_ConnectionAcceptedEventHandler ConnectionAccepted;

        public event _ISmartCodeVNCViewerEvents_AuthenticationFailedEventHandler AuthenticationFailed;

        public event _ISmartCodeVNCViewerEvents_OnDisableRemoteInputChangedEventHandler OnDisableRemoteInputChanged;

        public bool MessageBoxes { get; set; } = true;

        public bool ViewOnly { get; set; }

        public ScreenStretchMode StretchMode { get; set; }

        public bool EnableAutoReconnect { get; set; }

        public bool FullScreen { get; set; }

        public bool ScaleEnable { get; set; }

        /// <summary>
        /// Ends any connection and connects to host:port in the background: Connecting at once,
        /// then ConnectedEvent when the socket is connected, and Disconnected when the connection
        /// fails or closes. The password is not used.
        /// </summary>
        public void ConnectAsyncEx(string host, int port, string password)
        {
            var context = SynchronizationContext.Current;
            var client = new TcpClient();
            lock (this.sync)
            {
                this.connection?.Close();
                this.connection = client;
            }

            this.Raise(context, this.Connecting);
            Task.Run(async () =>
            {
                try
                {
                    await client.ConnectAsync(host, port).ConfigureAwait(false);
                    if (this.IsCurrent(client))
                    {
                        this.Raise(context, this.ConnectedEvent);
                    }

                    var stream = client.GetStream();
                    var buffer = new byte[4096];
                    while (await stream.ReadAsync(buffer, 0, buffer.Length).ConfigureAwait(false) > 0)
                    {
                    }
                }
                catch (Exception)
                {
                    // Any failure ends the connection.
                }

                bool current;
                lock (this.sync)
                {
                    current = this.connection == client;
                    if (current)
                    {
                        this.connection = null;
                    }
                }

                client.Close();
                if (current)
                {
                    this.Raise(context, this.Disconnected);
                }
            });
        }

        /// <summary>
        /// Closes the connection; Disconnected follows.
        /// </summary>
        public void Disconnect()
        {
            lock (this.sync)
            {
                this.connection?.Close();
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                lock (this.sync)
                {
                    this.connection?.Close();
                    this.connection = null;
                }
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Events are raised only for the current connection: not for one that a later
        /// ConnectAsyncEx replaced, nor after Dispose.
        /// </summary>
        private bool IsCurrent(TcpClient client)
        {
            lock (this.sync)
            {
                return this.connection == client;
            }
        }

        private void Raise(SynchronizationContext context, EventHandler handler)
        {
            if (context == null)
            {
                handler?.Invoke(this, EventArgs.Empty);
            }
            else
            {
                context.Post(_ => handler?.Invoke(this, EventArgs.Empty), null);
            }
        }
    }
}
