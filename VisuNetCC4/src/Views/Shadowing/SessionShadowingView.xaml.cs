/*
 * Hosts a Windows Forms VNC viewer inside a WPF view and drives it from messages and two toolbar
 * toggles. When the data context becomes a SessionShadowingViewModel, the view subscribes to
 * SessionShadowingMessage with that view model's host name as token. Start messages apply the
 * toggle states to the viewer, and the other message types set its visibility. Load and unload are
 * forwarded to the view model, and unloading also removes the subscriptions and the viewer host.
 */
namespace VisuNetCC4.Views.Shadowing
{
  using System.Windows;
  using System.Windows.Controls;
  using System.Windows.Forms.Integration;

  using DevExpress.Mvvm;
  using DevExpress.Xpf.Bars;

  using VisuNetCC4.Controls;
  using VisuNetCC4.Extensions;
  using VisuNetCC4.Infrastructure;
  using VisuNetCC4.Infrastructure.Messages;
  using VisuNetCC4.Models;
  using VisuNetCC4.Properties;
  using VisuNetCC4.Services;

  using ViewerX;

  public partial class SessionShadowingView : UserControl
  {
    private readonly PrivilegeService _privilegeService;
    private SessionShadowingViewModel ViewModel;

    public SessionShadowingView()
    {
      InitializeComponent();

      this.DataContextChanged += SessionShadowingView_DataContextChanged;
      vncClient.vncControl.MessageBoxes = false;
      // Hidden until a session connects (OnSessionShadowingMessageReceived).
      vncClient.Visible = false;
      _privilegeService = IoC.Instance.Get<PrivilegeService>();
    }

    private void SessionShadowingView_Loaded(object sender, RoutedEventArgs e)
    {
      // Without CAN_REMOTELY_CONTROL the control toggle is disabled, and the click handler checks
      // the same privilege again.
      barItemEnableControl.IsEnabled = _privilegeService.HasPrivilege(Privilege.CAN_REMOTELY_CONTROL);
      // The view model hooks the viewer's events and connects; the document service has handed it
      // the viewer before showing the window.
      ViewModel?.OnViewLoaded();
    }

    private void SessionShadowingView_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
    {
      // A data context of another type gives null here, so nothing is unregistered or replaced and
      // ViewModel keeps its previous value.
      SessionShadowingViewModel oldVm = e.OldValue as SessionShadowingViewModel;
      SessionShadowingViewModel newVm = e.NewValue as SessionShadowingViewModel;

      if (oldVm != null)
      {
        // The host name is the messenger token, so only messages for this host reach the handler.
        Messenger.Default.Unregister<SessionShadowingMessage>(this, oldVm.HostName, OnSessionShadowingMessageReceived);
      }

      if (newVm != null)
      {
        ViewModel = newVm;
        Messenger.Default.Register<SessionShadowingMessage>(this, newVm.HostName, OnSessionShadowingMessageReceived);
      }
    }

    private void OnSessionShadowingMessageReceived(SessionShadowingMessage message)
    {
      if (message.MessageType == SessionShadowingMessage.SessionShadowingMessageType.SessionShadowingStart)
      {
        // An unchecked or indeterminate control toggle gives false, which makes the session
        // view-only.
        vncClient.vncControl.ViewOnly = !barItemEnableControl.IsChecked.GetValueOrDefault();
        vncClient.vncControl.StretchMode = barItemEnableFullscreen.IsChecked.Value ? ScreenStretchMode.stretchFullScreen : ScreenStretchMode.fittoScreen;
      }
      else
      {
        // The viewer is shown while a session is connected.
        vncClient.Visible = message.MessageType == SessionShadowingMessage.SessionShadowingMessageType.SessionConnected;
      }
    }

    private void barItemEnableControl_CheckedChanged(object sender, ItemClickEventArgs e)
    {
      // Returns before touching the viewer, so without the privilege its view-only state stays as
      // it was.
      if (!this._privilegeService.HasPrivilege(Privilege.CAN_REMOTELY_CONTROL))
      {
        return;
      }

      bool viewOnly = !barItemEnableControl.IsChecked.GetValueOrDefault();
      vncClient.vncControl.ViewOnly = viewOnly;

      // Only switching into control mode notifies the view model; switching back to view-only
      // sends nothing.
      if (!viewOnly)
      {
        ViewModel.SendNotificationThatRemoteControlHasStarted();
      }
    }

    private void barItemEnableFullscreen_CheckedChanged(object sender, ItemClickEventArgs e)
    {
      vncClient.vncControl.StretchMode = barItemEnableFullscreen.IsChecked.Value ? ScreenStretchMode.stretchFullScreen : ScreenStretchMode.fittoScreen;
    }

    private void SessionShadowingView_Unloaded(object sender, RoutedEventArgs e)
    {
      // The view model disconnects while the viewer still exists. Unloading then removes the
      // subscriptions and releases the Windows Forms host along with the viewer control.
      ViewModel?.OnViewUnloaded();
      this.DataContextChanged -= SessionShadowingView_DataContextChanged;
      // Uses the host name of the current view model as the token, matching the one used at
      // registration.
      Messenger.Default.Unregister<SessionShadowingMessage>(this, ViewModel.HostName, OnSessionShadowingMessageReceived);
      winFormsHost.Dispose();
      vncClient = null;
    }
  }
}
