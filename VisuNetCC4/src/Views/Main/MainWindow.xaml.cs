/*
 * Code-behind for the main ribbon window: it takes the injected view model as DataContext, applies
 * the Office 2013 theme and keeps window state and ribbon layout in one registry key. At
 * construction a saved maximized state is restored, and on load the ribbon layout is read back. On
 * closing, the view model decides whether to cancel, while layout and state are written in either
 * case.
 */
using DevExpress.Mvvm;
using DevExpress.Xpf.Bars;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.WindowsUI.Navigation;
using Microsoft.Win32;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;
using VisuNetCC4.Extensions;
using VisuNetCC4.Infrastructure;

namespace VisuNetCC4.Views.Main
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow
    {
        private const string REGISTRY_PATH_VISUNET = "HKEY_CURRENT_USER\\SOFTWARE\\Dordevel+Quadalio\\VisuNetCC";
        private const string REGISTRY_VALUE_LAYOUT_RIBBON = "LayoutRibbon";
        private const string REGISTRY_VALUE_WINDOWSTATE = "WindowState";

        /// <summary>
        /// Column width remembered when the nav bar collapses, so expanding restores the user's
        /// width rather than the Auto size.
        /// </summary>
        private GridLength oldWidthNavBar;

        /// <summary>
        /// Returns window's underlying dialog service to enable data-aware views to show modal dialogs.
        /// </summary>
        public IDialogService DialogService
        {
            get { return dialogService; }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="MainWindow"/> class.
        /// </summary>
		public MainWindow(MainWindowViewModel viewModel)
        {
            DataContext = viewModel;
            ApplicationThemeHelper.ApplicationThemeName = Theme.Office2013Name;
            InitializeComponent();

            // GetValue yields the default 0 when the value is missing and null when the key does
            // not exist.
            var state = (int?)Registry.GetValue(REGISTRY_PATH_VISUNET, REGISTRY_VALUE_WINDOWSTATE, 0);
            if (state != null)
            {
                // Only a stored Maximized value changes the window; every other value keeps the
                // initial state.
                switch (state)
                {
                    case (int)WindowState.Normal:
                        break;
                    case (int)WindowState.Minimized:
                        break;
                    case (int)WindowState.Maximized:
                        WindowState = WindowState.Maximized;
                        break;
                    case 3:
                        break;
                    default:
                        break;
                }
            }

        }

        /// <summary>
        /// Returns the current View Model object.
        /// </summary>
        public MainWindowViewModel ViewModel => DataContext as MainWindowViewModel;

        private void navBarControl_IsExpandedChanged(object sender, bool isExpanded)
        {
            if (isExpanded)
            {
                columnNav.Width = oldWidthNavBar;
                gridColumnSplitter.Visibility = Visibility.Visible;
            }
            else
            {
                oldWidthNavBar = columnNav.Width;
                columnNav.Width = new GridLength(0, GridUnitType.Auto);
                gridColumnSplitter.Visibility = Visibility.Hidden;
            }
        }

        private void DXRibbonWindow_Loaded(object sender, RoutedEventArgs e)
        {
            // Reads back the layout that DXRibbonWindow_Closing writes under the same key and
            // value name.
            ribbonControl.RestoreLayoutFromRegistry(REGISTRY_PATH_VISUNET, REGISTRY_VALUE_LAYOUT_RIBBON);
        }

        private void DXRibbonWindow_Closing(object sender, CancelEventArgs e)
        {
            // True from the view model keeps the window open; the layout and state below are still
            // saved on every closing attempt, cancelled or not.
            e.Cancel = ViewModel.OnViewClosing();

            // save ribbon layout to registry, position of docking bars
            ribbonControl.SaveLayoutToRegistry(REGISTRY_PATH_VISUNET, REGISTRY_VALUE_LAYOUT_RIBBON);

            // Stored as the enum's integer value, which the constructor's switch compares against.
            Registry.SetValue(REGISTRY_PATH_VISUNET, REGISTRY_VALUE_WINDOWSTATE, (int)WindowState);
        }

        /// <summary>
        /// Show's Update in the Application Menu
        /// </summary>
        private void barBtnUpdate_ItemClick(object sender, ItemClickEventArgs e)
        {
            applicationMenu.IsOpen = true;
            applicationMenu.SelectedTab = backstageUpdate;
        }
    }
}
