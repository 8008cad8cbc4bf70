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
		/// Its XAML shows the chosen wallpaper and logo files with their choose and default buttons.
		/// </summary>
		public SelectWallpaperLogoFilePageView()
		{
			InitializeComponent();
		}
	}
}
