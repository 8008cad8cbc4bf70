/*
 * Code-behind for a clone-device wizard page view; the constructor only builds the XAML-defined
 * content.
 */
using System.Windows;
using System.Windows.Controls;

namespace VisuNetCC4.Wizards.CloneDevice.Pages
{
    /// <summary>
    /// Interaktionslogik für StartCloneDevicePageView.xaml
    /// </summary>
    public partial class StartCloneDevicePageView : UserControl
    {
        public StartCloneDevicePageView()
        {
            InitializeComponent();
        }
    }
}
