// Stand-in for DevExpress WPF types, written from this program's callers: the view model side of
// frame navigation.
using System;
using System.ComponentModel;

namespace DevExpress.Xpf.WindowsUI.Navigation
{
    /// <summary>
    /// Implemented by view models that FrameNavigationService navigates to and from.
    /// </summary>
    public interface INavigationAware
    {
        void NavigatedTo(NavigationEventArgs e);

        void NavigatingFrom(NavigatingEventArgs e);

        void NavigatedFrom(NavigationEventArgs e);
    }

    public class NavigationEventArgs : EventArgs
    {
    }

    public class NavigatingEventArgs : CancelEventArgs
    {
    }
}
