using System.Collections.ObjectModel;
using VisuNetCC4.Models;

namespace VisuNetCC4.Wizards.General.Pages
{
    /// <summary>
    /// Shows what the wizard is about to do: the action, the choices made on its pages and the
    /// devices. The next page starts the action.
    /// </summary>
    public class SummaryPageViewModel : PageViewModelBase
    {
        private string actionType;
        private string details;

        public string ActionType
        {
            get => this.actionType;
            private set => this.SetProperty(ref this.actionType, value);
        }

        public string Details
        {
            get => this.details;
            private set => this.SetProperty(ref this.details, value);
        }

        public ObservableCollection<XmlRMDevice> Devices { get; } = new ObservableCollection<XmlRMDevice>();

        public override void OnLoaded()
        {
            if (IsInDesignMode)
            {
                return;
            }

            var model = this.Parent.ActionModel;
            this.ActionType = model.ActionType;
            this.Details = model.Details;
            this.Devices.Clear();
            model.Devices.ForEach(this.Devices.Add);
        }
    }
}
