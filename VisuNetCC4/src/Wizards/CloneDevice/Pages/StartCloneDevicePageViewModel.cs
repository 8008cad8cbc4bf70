/*
 * View model for a clone-device wizard page that shows Next and Cancel but hides Back. On load it
 * takes the shared CloneDeviceModel from its parent wizard. Both navigation directions are allowed
 * only once that model is set, so OnLoaded must run first. The navigation handlers take no action.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;
using VisuNetCC4.Wizards.CloneDevice.Model;


namespace VisuNetCC4.Wizards.CloneDevice.Pages
{
    public class StartCloneDevicePageViewModel : PageViewModelBase, DevExpress.Mvvm.ISupportWizardNextCommand, DevExpress.Mvvm.ISupportWizardBackCommand
    {
        private CloneDeviceModel? model;

        public  ObservableCollection<CloneDeviceItem> Devices { get; } = new ObservableCollection<CloneDeviceItem>();


        public StartCloneDevicePageViewModel()
        {
            ShowBackButton = false;
            ShowNextButton = true;
            ShowCancelButton = true;
        }

        public override void OnLoaded()
        {
            // The cast throws InvalidCastException if Parent is another view model type.
            model = ((CloneDeviceWizardViewModel)Parent).CloneDeviceModel;
        }

        #region ISupportWizardNextCommand implementation
        public bool CanGoForward
        {
            get { return model != null; }
        }

        public void OnGoForward(CancelEventArgs e)
        {
            //ignore   
        }
        #endregion

        #region ISupportWizardBackCommand implementation
        public bool CanGoBack
        {
            get { return model != null; }
        }

        public void OnGoBack(CancelEventArgs e)
        {
            //ignore   
        }
        #endregion

    }
}
