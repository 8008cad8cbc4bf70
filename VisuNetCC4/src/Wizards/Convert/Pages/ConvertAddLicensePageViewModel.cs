namespace VisuNetCC4.Wizards.Convert.Pages {
	using System.Collections.ObjectModel;
	using System.Windows.Input;
	using DevExpress.Mvvm;
	using VisuNetCC4.Commands.RMDevice;
	using VisuNetCC4.Wizards.Convert.Models;

	/// <summary>
	/// The licence keys the converted settings get: the stored ones, or none when the major
	/// version changes; the user can add keys the licence service accepts.
	/// </summary>
	public class ConvertAddLicensePageViewModel: PageViewModelBase {
		private ObservableCollection<string> licenses;

		public ConvertAddLicensePageViewModel() {
			this.OpenAddLicenseCommand = new DelegateCommand(this.AddLicense);
		}

		public ICommand OpenAddLicenseCommand { get; }

		public ObservableCollection<string> Licenses {
			get => this.licenses;
			private set => this.SetProperty(ref this.licenses, value);
		}

		public override void OnLoaded() {
			if(IsInDesignMode) {
				return;
			}

			this.Licenses = ((ActionConvertModel)this.Parent.ActionModel).Licenses;
		}

		private void AddLicense() {
			new AddLicenseCommand(this.Licenses, ((ActionConvertModel)this.Parent.ActionModel).ShellVersion).Execute();
		}
	}
}
