/*
 * Runs one remote desktop viewing session with a device through a VNC viewer control that the view
 * assigns to VncClient. Loading the view attaches the control's events and calls Connect, which
 * takes one of two paths depending on the device's secure tunnel flag: a local secure tunnel
 * client with the viewer aimed at the loopback address, or a direct connection to the host. The
 * connect work runs on the thread pool and reaches the control through the application dispatcher.
 * The control's events then move ConnectionState, which re-evaluates the Connect and Disconnect
 * commands and ConnectionStatus. Tunnel errors surface through NotificationText and
 * ShowNotification, and session start, connect and disconnect are sent through the messenger with
 * the host name as token.
 */
using DevExpress.Mvvm;
using DevExpress.Mvvm.DataAnnotations;
using DevExpress.Mvvm.POCO;
using Ninject;
using System;
using System.Threading.Tasks;
using System.Windows;
using VisuNetCC4.CommunicationServices;
using VisuNetCC4.Controls;
using VisuNetCC4.Infrastructure;
using VisuNetCC4.Infrastructure.DataTypes;
using VisuNetCC4.Infrastructure.Messages;
using VisuNetCC4.Models;
using VisuNetCC4.Properties;
using VisuNetCC4.Shared.Helper;
using VisuNetCC4.Shared.Interfaces;
using VisuNetCC4.Shared.Models;
using VisuNetCC4.Views.RMDevices;

namespace VisuNetCC4.Views.Shadowing
{
    /// <summary>
    /// With this attribute and ViewModelSource.Create, DevExpress builds a subclass that turns the
    /// [Command] methods into commands, pairs Connect and Disconnect with CanConnect and
    /// CanDisconnect, and raises change notices for the virtual properties.
    /// </summary>
    [POCOViewModel]
    public class SessionShadowingViewModel : ViewModelBase
    {
        /// <summary>
        /// Backing value for ConnectionState; set by Connect, Disconnect and the viewer control's
        /// events.
        /// </summary>
        private VncConnectionState connectionState;
        private readonly RmDeviceService rmDeviceService;
        private string notificationText = string.Empty;
        private bool showNotification = false;
        /// <summary>
        /// Kept so that Disconnect and the next secure connect can detach the handler from the
        /// tunnel they stop.
        /// </summary>
        private EventHandler<SecureTunnelEventArgs> secureTunnelOnErrorEventHandler;
        /// <summary>
        /// Tunnel of the latest secure attempt; it stays assigned after Disconnect stops it.
        /// </summary>
        private SecureTunnelClient secureTunnelClient;
        /// <summary>
        /// Set when the tunnel reports CertificateUseDefault and cleared by HideNotificationBar,
        /// which runs at the start of each Connect and in every Disconnect.
        /// </summary>
        private bool useDefaultCertificateFound = false;

        /// <summary>
        /// The constructor is protected, so outside code builds the view model only through here,
        /// and it gets the generated POCO subclass.
        /// </summary>
        public static SessionShadowingViewModel Create(XmlRMDevice rmDevice, RmDeviceService rmDeviceService, DeviceViewModel deviceViewModel)
        {
            return ViewModelSource.Create(() => new SessionShadowingViewModel(rmDevice, rmDeviceService, deviceViewModel));
        }

        protected SessionShadowingViewModel(XmlRMDevice rmDevice, RmDeviceService rmDeviceService, DeviceViewModel deviceViewModel)
        {
            RMDevice = rmDevice;
            this.rmDeviceService = rmDeviceService;
            DeviceViewModel = deviceViewModel;
        }

        public VncConnectionState ConnectionState
        {
            get { return this.connectionState; }
            set
            {
                SetProperty(ref this.connectionState, value, () => this.ConnectionState);
                // These run on every assignment, even when the value is unchanged, so both
                // commands re-check their Can methods; moving to Connected, for example, disables
                // Connect and enables Disconnect.
                RaiseCanExecuteChanged(() => Connect());
                RaiseCanExecuteChanged(() => Disconnect());
                // ConnectionStatus has no backing field, so its change notice is raised here by
                // hand.
                RaisePropertyChanged(() => this.ConnectionStatus);
            }
        }

        public string ConnectionStatus
        {
            get
            {
                // Example: in the Connecting state with host name Test1, the result is the
                // Connecting resource text formatted with Test1; any unlisted state falls through
                // to the Unknown text.
                switch (this.ConnectionState)
                {
                    case VncConnectionState.Disconnected:
                        return Strings.DesktopSharing_Disconnected;
                    case VncConnectionState.Connecting:
                        return string.Format(Strings.DesktopSharing_Connecting, this.HostName);
                    case VncConnectionState.Connected:
                        return string.Format(Strings.DesktopSharing_Connected, this.HostName);
                    default:
                        return Strings.DesktopSharing_Unknown;
                }
            }
        }

        public XmlRMDevice RMDevice { get; private set; }

        public DeviceViewModel DeviceViewModel { get; private set; }

        public string HostName
        {
            get
            {
                return this.RMDevice.HostName;
            }
        }

        /// <summary>
        /// Gets and sets the VNC client control
        /// </summary>
        public VncClientControl VncClient { get; set; }

        /// <summary>
        /// Gets and sets whether the full screen mode of the viewer can be used
        /// </summary>
        public virtual bool EnableFullscreen { get; set; }

        /// <summary>
        /// Gets and sets whether interaction is enabled
        /// </summary>
        public virtual bool EnableControl { get; set; }

        public string NotificationText
        {
            get { return this.notificationText; }
            set { SetProperty(ref this.notificationText, value, () => this.NotificationText); }
        }

        public bool ShowNotification
        {
            get { return this.showNotification; }
            set { SetProperty(ref this.showNotification, value, () => this.ShowNotification); }
        }

        /// <summary>
        /// The handlers are attached before Connect, so the control's Connecting and Connected
        /// events already update ConnectionState for this first attempt. VncClient must be assigned
        /// before this runs, or accessing its control throws.
        /// </summary>
        [Command]
        public void OnViewLoaded()
        {
            VncClient.vncControl.ConnectedEvent += VncControl_ConnectedEvent;
            VncClient.vncControl.Connecting += VncControl_Connecting;
            VncClient.vncControl.ConnectionAccepted += VncControl_ConnectionAccepted;
            VncClient.vncControl.Disconnected += VncControl_Disconnected;
            VncClient.vncControl.AuthenticationFailed += VncControl_AuthenticationFailed;
            VncClient.vncControl.OnDisableRemoteInputChanged += VncControl_OnDisableRemoteInputChanged;

            Connect();
        }

        [Command]
        public void OnViewUnloaded()
        {
            // The handlers are removed before Disconnect, so any Disconnected event the control
            // raises afterwards no longer reaches this view model; Disconnect sets the state
            // itself.
            VncClient.vncControl.ConnectedEvent -= VncControl_ConnectedEvent;
            VncClient.vncControl.Connecting -= VncControl_Connecting;
            VncClient.vncControl.ConnectionAccepted -= VncControl_ConnectionAccepted;
            VncClient.vncControl.Disconnected -= VncControl_Disconnected;
            VncClient.vncControl.AuthenticationFailed -= VncControl_AuthenticationFailed;
            VncClient.vncControl.OnDisableRemoteInputChanged -= VncControl_OnDisableRemoteInputChanged;

            Disconnect();
        }

        [Command]
        public async void Connect()
        {
            // The state becomes Connecting before any work. A failed attempt is reset to
            // Disconnected through Disconnect.
            this.ConnectionState = VncConnectionState.Connecting;
            this.HideNotificationBar();
            // The view applies the ribbon's view-only and stretch states to the viewer before it
            // connects.
            Messenger.Default.Send(new SessionShadowingMessage() { MessageType = SessionShadowingMessage.SessionShadowingMessageType.SessionShadowingStart }, HostName);
            bool success;

            // The tunnel flag in the device's online data picks the path; on the direct path the
            // capability check only adds a notice.
            if (this.RMDevice.OnlineData.DeviceOnlineData.SecureTunnelServiceEnabled)
            {
                success = await EstablishSecureVncConnectionAsync();
            }
            else
            {
                success = await EstablishUnsecuredVncConnectionAsync();
            }

            // On success the state is still Connecting; only the control's ConnectedEvent moves it
            // to Connected.
            if (success)
            {
                // Receivers registered with this host name as token learn that the session is up,
                // and the notice to the device is sent in the background.
                Messenger.Default.Send(new SessionShadowingMessage() { MessageType = SessionShadowingMessage.SessionShadowingMessageType.SessionConnected }, HostName);
                SendNotificationThatObservationHasStarted();
            }
            else
            {
                // Back on the UI thread, where the state and the commands may change.
                this.Disconnect();
            }
        }

        public bool CanConnect()
        {
            // Only Disconnected allows a new attempt, so no second Connect can start while
            // Connecting or Connected.
            return this.ConnectionState == VncConnectionState.Disconnected;
        }

        [Command]
        public void Disconnect()
        {
            // Works in any state, with or without a tunnel: each step checks for null, and the
            // state, the notice bar and the disconnect message are reset every time.
            if (this.secureTunnelClient != null)
            {
                if (this.secureTunnelOnErrorEventHandler != null)
                {
                    this.secureTunnelClient.OnError -= this.secureTunnelOnErrorEventHandler;
                }

                this.secureTunnelClient?.Stop();
            }

            // A direct connection does not end with the tunnel, so the viewer is told as well.
            this.VncClient?.vncControl.Disconnect();
            // Setting Disconnected here re-evaluates both commands, so Connect becomes available
            // again.
            this.ConnectionState = VncConnectionState.Disconnected;
            // Clears any notice; the error handlers that call Disconnect show their own notice
            // only afterwards for this reason.
            this.HideNotificationBar();
            Messenger.Default.Send(new SessionShadowingMessage() { MessageType = SessionShadowingMessage.SessionShadowingMessageType.SessionDisconnected }, HostName);
        }

        public bool CanDisconnect()
        {
            // Allowed only once the control has reported Connected; while Connecting, neither
            // command can run.
            return this.ConnectionState == VncConnectionState.Connected;
        }

        private void SendNotificationThatObservationHasStarted()
        {
            SendMessage(Strings.DesktopSharing_ObservationStarted_Title, Strings.DesktopSharing_ObservationStarted_Text);
        }

        public void SendNotificationThatRemoteControlHasStarted()
        {
            SendMessage(Strings.DesktopSharing_ControlStarted_Title, Strings.DesktopSharing_ControlStarted_Text);
        }

        private void SendMessage(string title, string text)
        {
            // The notification runs on the thread pool; the caller neither waits for it nor sees
            // its result.
            Task.Run(async () =>
            {
                await rmDeviceService.ShowNotificationAsync(title, text);
            });
        }

        /// <summary>
        /// Runs on a thread pool thread inside EstablishSecureVncConnectionAsync; any exception,
        /// including the null client case below, makes that method return false.
        /// </summary>
        private void ConnectUsingSecuredConnection()
        {
            SecureTunnelClientSettings secureTunnelClientSettings = new SecureTunnelClientSettings();
            // The tunnel's remote end is the device's host name, at the remote port taken from its
            // online data.
            secureTunnelClientSettings.SecureTunnelRemoteServer = this.HostName;
            secureTunnelClientSettings.SecureTunnelRemotePort = this.RMDevice.OnlineData.DeviceOnlineData.SecureTunnelRemotePort;

            ISecureTunnelClientService secureTunnelClientService = IoC.Instance.Get<ISecureTunnelClientService>();
            SecureTunnelClient secureTunnelClient = secureTunnelClientService.CreateSecureTunnelClient(secureTunnelClientSettings, true);
            if (secureTunnelClient == null)
            {
                Log.Debug(this, "Exit ConnectUsingSecuredConnection with error. Secure Tunnel Client was null.");
                throw new Exception("Exit ConnectUsingSecuredConnection with error. Secure Tunnel Client was null.");
            }

            // A tunnel left running by a session the remote side ended is stopped before it is
            // replaced.
            if (this.secureTunnelClient != null)
            {
                this.secureTunnelClient.OnError -= this.secureTunnelOnErrorEventHandler;
                this.secureTunnelClient.Stop();
            }

            this.secureTunnelClient = secureTunnelClient;
            this.secureTunnelOnErrorEventHandler = this.OnSecureTunnelError;
            // The handler is attached before Start, so no error the tunnel reports after starting
            // is missed.
            secureTunnelClient.OnError += this.secureTunnelOnErrorEventHandler;
            secureTunnelClient.Start();

            // Dispatcher.Invoke runs the control calls on the UI thread and blocks until they
            // finish; an exception thrown inside is rethrown on this thread and caught by the
            // caller.
            Application.Current.Dispatcher.Invoke(() =>
            {
                // Auto reconnect is off when going through the tunnel, whereas the direct path
                // turns it on.
                VncClient.vncControl.EnableAutoReconnect = false;
                VncClient.vncControl.FullScreen = false;
                VncClient.vncControl.ScaleEnable = false;

                // The viewer is aimed at the loopback address on the tunnel's local port, which is
                // read after Start. It decrypts the device's stored password, or the control's
                // password when the device has none.
                VncClient.vncControl.ConnectAsyncEx("127.0.0.1", secureTunnelClientSettings.SecureTunnelLocalPort, AesEncryption.DecryptStringFromBytes(RMDevice.OnlineData.DeviceOnlineData.DesktopSharingPassword ?? VncClientControl.Password));
            });
        }

        private void ConnectUsingUnsecuredConnection()
        {
            // A device that supports secure tunnel settings but has the service turned off gets a
            // notice, and the direct connection still proceeds.
            if (this.RMDevice.OnlineData.Capabilities.SupportSecureTunnelSettings())
            {
                Log.Debug(this, Strings.SessionShadowingViewModel_SecureTunnelNotActivated);
                this.ShowNotificationBar(Strings.SessionShadowingViewModel_SecureTunnelNotActivated);
            }

            Application.Current.Dispatcher.Invoke(() =>
            {
                VncClient.vncControl.EnableAutoReconnect = true;
                VncClient.vncControl.FullScreen = false;
                VncClient.vncControl.ScaleEnable = false;

                // Connects straight to the host name on a fixed port, using the same password rule
                // as the secure path.
                VncClient.vncControl.ConnectAsyncEx(HostName, 5900, AesEncryption.DecryptStringFromBytes(RMDevice.OnlineData.DeviceOnlineData.DesktopSharingPassword ?? VncClientControl.Password));
            });
        }

        private void ShowNotificationBar(string notificationText)
        {
            this.NotificationText = notificationText;
            this.ShowNotification = true;
        }

        /// <summary>
        /// Also resets useDefaultCertificateFound, which limits that flag to a single connect
        /// attempt.
        /// </summary>
        private void HideNotificationBar()
        {
            this.NotificationText = string.Empty;
            this.ShowNotification = false;
            this.useDefaultCertificateFound = false;
        }

        private async Task<bool> EstablishUnsecuredVncConnectionAsync()
        {
            // Runs the connect work off the UI thread. Any exception becomes false, and Connect
            // then disconnects.
            return await Task.Run(() =>
            {
                try
                {
                    this.ConnectUsingUnsecuredConnection();
                    return true;
                }
                catch (Exception ex)
                {
                    Log.Error(this, $"Could not connect to {HostName}! (No Secure Tunnel)", ex);
                    return false;
                }
            });
        }

        private async Task<bool> EstablishSecureVncConnectionAsync()
        {
            // Works like the direct variant on the secure path: a failure is logged and returns
            // false, and Connect then disconnects.
            return await Task.Run(() =>
            {
                try
                {
                    this.ConnectUsingSecuredConnection();
                    return true;
                }
                catch (Exception ex)
                {
                    Log.Error(this, $"Could not connect to {HostName}! (Secure Tunnel)", ex);
                    return false;
                }
            });
        }

        private void VncControl_OnDisableRemoteInputChanged(object sender, AxViewerX._ISmartCodeVNCViewerEvents_OnDisableRemoteInputChangedEvent e)
        {
            // Only logged; input settings and state are left unchanged.
            Log.Debug(this, "VncControl_OnDisableRemoteInputChanged: " + e.remoteInputEnabled);
        }

        private void VncControl_Disconnected(object sender, EventArgs e)
        {
            Log.Debug(this, "VncControl_Disconnected");
            // Only the state changes here, and a running tunnel stays up until Disconnect or the
            // next secure connect stops it.
            this.ConnectionState = VncConnectionState.Disconnected;
        }

        private void VncControl_ConnectionAccepted(object sender, AxViewerX._ISmartCodeVNCViewerEvents_ConnectionAcceptedEvent e)
        {
            Log.Debug(this, "VncControl_ConnectionAccepted: " + e.bstrServerAddress);
        }

        private void VncControl_Connecting(object sender, EventArgs e)
        {
            Log.Debug(this, "VncControl_Connecting");
            this.ConnectionState = VncConnectionState.Connecting;
        }

        private void VncControl_ConnectedEvent(object sender, EventArgs e)
        {
            Log.Debug(this, "VncControl_ConnectedEvent");
            // The only place where ConnectionState becomes Connected, which enables the Disconnect
            // command.
            this.ConnectionState = VncConnectionState.Connected;
        }

        private void VncControl_AuthenticationFailed(object sender, AxViewerX._ISmartCodeVNCViewerEvents_AuthenticationFailedEvent e)
        {
            Log.Debug(this, "VncControl_AuthenticationFailed");
            // A failed login ends in Disconnected, so Connect can run again.
            this.ConnectionState = VncConnectionState.Disconnected;
        }

        private void OnSecureTunnelError(object sender, SecureTunnelEventArgs e)
        {
            // The tunnel reports from its own threads; the state and the commands change on the UI
            // thread.
            if (!Application.Current.Dispatcher.CheckAccess())
            {
                Application.Current.Dispatcher.BeginInvoke(new Action(() => this.OnSecureTunnelError(sender, e)));
                return;
            }

            // None and the certificate cases only show a notice; the session keeps running.
            if (e.Error == SecureTunnelError.None)
            {
                Log.Debug(this, Strings.SessionShadowingViewModel_SecureTunnelErrorNone);
                this.ShowNotificationBar(Strings.SessionShadowingViewModel_SecureTunnelErrorNone);
            }

            if (e.Error == SecureTunnelError.CertificateUseDefault)
            {
                Log.Debug(this, Strings.SessionShadowingViewModel_SecureTunnelErrorCertificateUseDefault);
                this.ShowNotificationBar(Strings.SessionShadowingViewModel_SecureTunnelErrorCertificateUseDefault);
                // Remembered for the rest of this attempt, so that the name mismatch and chain
                // error notices below stay hidden.
                this.useDefaultCertificateFound = true;
            }

            if (e.Error == SecureTunnelError.CertificateNotAvailable)
            {
                Log.Debug(this, Strings.SessionShadowingViewModel_SecureTunnelErrorCertificateNotAvailable);
                this.ShowNotificationBar(Strings.SessionShadowingViewModel_SecureTunnelErrorCertificateNotAvailable);
            }

            // Name mismatch and chain errors stay silent once CertificateUseDefault was reported
            // during the current attempt.
            if (e.Error == SecureTunnelError.CertificateNameMismatch && !this.useDefaultCertificateFound)
            {
                Log.Debug(this, Strings.SessionShadowingViewModel_SecureTunnelErrorCertificateNameMismatch);
                this.ShowNotificationBar(Strings.SessionShadowingViewModel_SecureTunnelErrorCertificateNameMismatch);
            }

            if (e.Error == SecureTunnelError.CertificateChainErrors && !this.useDefaultCertificateFound)
            {
                Log.Debug(this, Strings.SessionShadowingViewModel_SecureTunnelErrorCertificateChainError);
                this.ShowNotificationBar(Strings.SessionShadowingViewModel_SecureTunnelErrorCertificateChainError);
            }

            if (e.Error == SecureTunnelError.SocketNotAvailable)
            {
                Log.Debug(this, Strings.SessionShadowingViewModel_SecureTunnelErrorSocketNotAvailable);
                // Disconnect runs before the notice because it hides the bar; in the other order
                // the message would be cleared at once.
                this.Disconnect();
                this.ShowNotificationBar(Strings.SessionShadowingViewModel_SecureTunnelErrorSocketNotAvailable);
            }

            if (e.Error == SecureTunnelError.ListenerNotConnected)
            {
                Log.Debug(this, Strings.SessionShadowingViewModel_SecureTunnelErrorListenerNotConnected);
                // Same order as above: disconnect first, then show the notice.
                this.Disconnect();
                this.ShowNotificationBar(Strings.SessionShadowingViewModel_SecureTunnelErrorListenerNotConnected);
            }

            if (e.Error == SecureTunnelError.CouldNotStop)
            {
                Log.Debug(this, Strings.SessionShadowingViewModel_SecureTunnelErrorCouldNotStop);
                // Same order again, so the notice survives the bar reset inside Disconnect.
                this.Disconnect();
                this.ShowNotificationBar(Strings.SessionShadowingViewModel_SecureTunnelErrorCouldNotStop);
            }
        }
    }
}
