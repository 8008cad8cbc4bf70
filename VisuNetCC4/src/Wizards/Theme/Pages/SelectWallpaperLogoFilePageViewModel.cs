/*
 * Both image choices start as ImageItemDefault. OnLoaded replaces them with what the
 * ActionThemeModel holds, so returning to the page shows the earlier choice, and OnInternalNext
 * copies them back. The choose commands keep the current item when the file dialog is cancelled,
 * and the default commands put a new ImageItemDefault in place.
 */
using System;
using System.Windows.Input;
using DevExpress.Mvvm;
using VisuNetCC4.Views.RMDevices.DataTypes;
using VisuNetCC4.Wizards.Theme.Models;

namespace VisuNetCC4.Wizards.Theme.Pages
{
	/// <summary>
	/// Lets the user choose the wallpaper and the logo, each an image file or the device's own
	/// (default); the choice goes to the action model when the user goes on.
	/// </summary>
	public class SelectWallpaperLogoFilePageViewModel : PageViewModelBase
	{
		/// <summary>
		/// This is the usual file dialog filter syntax: the text shown, a bar, then the
		/// semicolon-separated patterns.
		/// </summary>
		private const string ImageFilter = "Image Files (*.png;*.jpg;*.jpeg;*.bmp)|*.png;*.jpg;*.jpeg;*.bmp";

		private IImageItem selectedWallpaper = new ImageItemDefault();
		private IImageItem selectedLogo = new ImageItemDefault();

		public SelectWallpaperLogoFilePageViewModel()
		{
			this.ChooseWallpaperCommand = new DelegateCommand(() => this.SelectedWallpaper = this.ChooseImage() ?? this.SelectedWallpaper);
			this.ChooseLogoCommand = new DelegateCommand(() => this.SelectedLogo = this.ChooseImage() ?? this.SelectedLogo);
			this.DefaultWallpaperCommand = new DelegateCommand(() => this.SelectedWallpaper = new ImageItemDefault());
			this.DefaultLogoCommand = new DelegateCommand(() => this.SelectedLogo = new ImageItemDefault());
		}

		public ICommand ChooseWallpaperCommand { get; }

		public ICommand ChooseLogoCommand { get; }

		public ICommand DefaultWallpaperCommand { get; }

		public ICommand DefaultLogoCommand { get; }

		public IImageItem SelectedWallpaper
		{
			get => this.selectedWallpaper;
			set => this.SetProperty(ref this.selectedWallpaper, value);
		}

		public IImageItem SelectedLogo
		{
			get => this.selectedLogo;
			set => this.SetProperty(ref this.selectedLogo, value);
		}

		/// <summary>
		/// The service is looked up anew on each access, so ChooseImage makes several lookups per
		/// call.
		/// </summary>
		private IOpenFileDialogService FileDialogService => this.GetService<IOpenFileDialogService>();

		public override void OnLoaded()
		{
			// In the designer there is no parent wizard or action model, so loading stops here.
			if (IsInDesignMode)
			{
				return;
			}

			// The parent's ActionModel must be an ActionThemeModel, or the cast throws.
			var model = (ActionThemeModel)this.Parent.ActionModel;
			this.SelectedWallpaper = model.SelectedWallpaper;
			this.SelectedLogo = model.SelectedLogo;
		}

		public override void OnInternalNext(object sender, EventArgs eventArgs)
		{
			var model = (ActionThemeModel)this.Parent.ActionModel;
			model.SelectedWallpaper = this.SelectedWallpaper;
			model.SelectedLogo = this.SelectedLogo;
		}

		/// <summary>
		/// The chosen file, or null when the dialog is cancelled.
		/// </summary>
		private IImageItem ChooseImage()
		{
			this.FileDialogService.Filter = ImageFilter;
			return this.FileDialogService.ShowDialog() ? new ImageItemFile(this.FileDialogService.File.GetFullName()) : null;
		}
	}
}
