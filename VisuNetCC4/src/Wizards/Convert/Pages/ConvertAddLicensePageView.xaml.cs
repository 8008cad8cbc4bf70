/*
 * Code-behind for the Convert wizard page view that adds a license; its constructor only builds
 * the XAML-defined interface through InitializeComponent.
 */
namespace VisuNetCC4.Wizards.Convert.Pages {
	using System.Windows;
	using System.Windows.Controls;
	using DevExpress.Mvvm;
	using DevExpress.Mvvm.UI;
	using DevExpress.Xpf.Grid;

	/// <summary>
	/// Interaction logic for ConvertAddLicensePageView.xaml
	/// </summary>
	public partial class ConvertAddLicensePageView: UserControl {
		public ConvertAddLicensePageView() {
			this.InitializeComponent();
		}
	}
}
