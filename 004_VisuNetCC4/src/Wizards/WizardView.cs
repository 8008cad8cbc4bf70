using System.Windows.Controls;

namespace VisuNetCC4.Wizards
{
	public partial class WizardView : UserControl
	{
		/// <summary>
		/// Dialogs come from the DialogService behavior declared in this control's XAML.
		/// </summary>
		public WizardView()
		{
			InitializeComponent();
		}
	}
}
