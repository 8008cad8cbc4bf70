/*
 * Code-behind for a WPF user control used as a clone-device wizard page; its constructor only
 * calls InitializeComponent, which loads the paired XAML and builds its named elements.
 */
using System.Windows.Controls;
using DevExpress.Mvvm.Native;
using VisuNetCC4.Infrastructure;
using VisuNetCC4.ServiceClient;
using VisuNetCC4.Shared.Services;
using VisuNetCC4.Wizards.CloneDevice.Model;

namespace VisuNetCC4.Wizards.CloneDevice.Pages
{
    /// <summary>
    /// Interaction logic for CopiedSourceDeviceSettingsPageView.xaml
    /// </summary>
    public partial class CopiedSourceDeviceSettingsPageView : UserControl
    {
        public CopiedSourceDeviceSettingsPageView()
        {
            this.InitializeComponent();
        }
    }
}
