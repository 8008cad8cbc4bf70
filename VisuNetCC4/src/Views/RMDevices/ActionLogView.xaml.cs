/*
 * Code-behind that only builds the control from its XAML markup.
 */
using System.Windows.Controls;

namespace VisuNetCC4.Views.RMDevices
{
	public partial class ActionLogView : UserControl
	{
		public ActionLogView()
		{
			InitializeComponent();
		}
	}
}
