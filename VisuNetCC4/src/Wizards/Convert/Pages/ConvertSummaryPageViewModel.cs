namespace VisuNetCC4.Wizards.Convert.Pages {
	using System.Collections.Generic;
	using VisuNetCC4.Wizards.Convert.Models;

	/// <summary>
	/// What the conversion changes in the settings, from the stored service version to the one the
	/// device runs. The next page starts the conversion.
	/// </summary>
	public class ConvertSummaryPageViewModel: PageViewModelBase {
		private List<string> changeLog;

		public List<string> ChangeLog {
			get => this.changeLog;
			private set => this.SetProperty(ref this.changeLog, value);
		}

		public override void OnLoaded() {
			if(IsInDesignMode) {
				return;
			}

			this.ChangeLog = ((ActionConvertModel)this.Parent.ActionModel).ChangeLog;
		}
	}
}
