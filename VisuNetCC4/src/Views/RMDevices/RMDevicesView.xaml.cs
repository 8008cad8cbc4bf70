/*
 * WPF user control whose layout and elements are declared in XAML markup.
 */
using System.Windows.Controls;

namespace VisuNetCC4.Views.RMDevices
{
    public partial class RMDevicesView : UserControl
    {
        public RMDevicesView()
        {
            // Builds the elements declared in XAML; named elements are unset before this.
            InitializeComponent();
        }
    }
}
