/*
 * Wizard start page with no state of its own: the constructor hides Back and shows Next and
 * Cancel, forward and back are always allowed, and the load and navigation hooks do nothing.
 */
using System.ComponentModel;
using DevExpress.Mvvm;

namespace VisuNetCC4.Wizards.ApplyImage.Pages
{
    public class StartApplyImagePageViewModel : PageViewModelBase, ISupportWizardNextCommand, ISupportWizardBackCommand
    {
        public StartApplyImagePageViewModel()
        {
            ShowBackButton = false;
            ShowNextButton = true;
            ShowCancelButton = true;
        }

        public override void OnLoaded()
        {
        }

        public bool CanGoForward
        {
            get { return true; }
        }

        public void OnGoForward(CancelEventArgs e)
        {
        }

        public bool CanGoBack
        {
            get { return true; }
        }

        public void OnGoBack(CancelEventArgs e)
        {
        }
    }
}
