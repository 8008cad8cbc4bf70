using System.Windows;
using System.Windows.Controls;

namespace VisuNetCC4.Wizards.Theme.Pages
{
	/// <summary>
	/// Interaction logic for SelectWallpaperLogoFilePageView.xaml
	/// </summary>
	public partial class SelectWallpaperLogoFilePageView : UserControl
	{
		/// <summary>
		/// Its XAML holds preview grids for 16:9, 16:10, 5:4 and 4:3 screens.
		/// </summary>
		public SelectWallpaperLogoFilePageView()
		{
			InitializeComponent();
		}
	}
}
