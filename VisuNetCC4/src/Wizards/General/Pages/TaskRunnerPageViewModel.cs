using System.Collections.ObjectModel;
using System.ComponentModel;
using DevExpress.Mvvm;
using VisuNetCC4.Interfaces;

namespace VisuNetCC4.Wizards.General.Pages
{
    /// <summary>
    /// The last page of a wizard: when it is shown, the wizard queues its action tasks in the
    /// action service (once), and the page follows their progress. There is no way back, so the
    /// tasks cannot be queued with other choices.
    /// </summary>
    public class TaskRunnerPageViewModel : PageViewModelBase, ISupportWizardBackCommand
    {
        public ObservableCollection<IActionTask> ActionTasks { get; } = new ObservableCollection<IActionTask>();

        public override void OnLoaded()
        {
            if (IsInDesignMode)
            {
                return;
            }

            this.ActionTasks.Clear();
            foreach (var actionTask in this.Parent.StartActionTasks())
            {
                this.ActionTasks.Add(actionTask);
            }
        }

        public bool CanGoBack => false;

        public void OnGoBack(CancelEventArgs e)
        {
            e.Cancel = true;
        }
    }
}
