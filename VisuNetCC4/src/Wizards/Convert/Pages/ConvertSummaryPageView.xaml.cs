namespace VisuNetCC4.Wizards.Convert.Pages {
	using System.Windows.Controls;

	/// <summary>
	/// Interaction logic for ConvertSummaryPageView.xaml
	/// </summary>
	public partial class ConvertSummaryPageView: UserControl {
		/// <summary>
		/// Only loads the XAML, which declares the changelog grid.
		/// </summary>
		public ConvertSummaryPageView() {
			this.InitializeComponent();
		}
	}
}
