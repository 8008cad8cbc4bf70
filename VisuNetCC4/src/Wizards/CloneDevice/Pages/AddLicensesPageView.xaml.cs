/*
 * Code-behind for a wizard page view that adds licenses while cloning a device; the constructor
 * only loads its XAML layout.
 */
namespace VisuNetCC4.Wizards.CloneDevice.Pages {
	using System.Windows.Controls;
	using DevExpress.Mvvm;
	using DevExpress.Mvvm.UI;
	using DevExpress.Xpf.Grid;

	/// <summary>
	/// Interaction logic for AddLicensesPageView.xaml
	/// </summary>
	public partial class AddLicensesPageView: UserControl {
		public AddLicensesPageView() {
			this.InitializeComponent();
		}
	}
}
