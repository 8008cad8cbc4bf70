/*
 * Code-behind that only builds the control from its XAML markup and adds no behavior.
 */
using System.Windows.Controls;

namespace VisuNetCC4.Views.RMDevices
{
    public partial class DeviceManagementTileView : UserControl
    {
        #region Constructor

        public DeviceManagementTileView()
        {
            this.InitializeComponent();            
        }

        #endregion Constructor
    }
}
