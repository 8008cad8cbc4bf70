using System.Windows.Controls;

namespace VisuNetCC4.Wizards
{
	public partial class WizardView : UserControl
	{
		/// <summary>
		/// Dialogs come from the DialogService behavior declared in this control's XAML; the pages
		/// are shown by its WizardService. The window's Finish and Cancel buttons are the dialog's
		/// (the wizard commands add them).
		/// </summary>
		public WizardView()
		{
			InitializeComponent();
		}
	}
}
