/*
 * Code-behind that only builds the control from its XAML markup.
 */
using System.Windows.Controls;

namespace VisuNetCC4.Views.RMDevices
{
	public partial class DeviceManagementView : UserControl
	{
		#region Constructor

		public DeviceManagementView()
		{
			InitializeComponent();
		}

		#endregion Constructor
	}
}
