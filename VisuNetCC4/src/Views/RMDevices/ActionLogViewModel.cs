/*
 * Exposes the action service's task list for binding, and a command that puts one task's message
 * text on the clipboard.
 */
using DevExpress.Mvvm;
using System.Collections.ObjectModel;
using VisuNetCC4.Infrastructure;
using VisuNetCC4.Interfaces;

namespace VisuNetCC4.Views.RMDevices
{
    public class ActionLogViewModel : ViewModelBase
    {
        public ActionLogViewModel()
        {
            ActionTasks = IoC.Instance.Get<IActionService>().ActionTasks;
            CopyActionLogCommand = new DelegateCommand<IActionTask>(CopyActionLogCommandExecute);
        }

        private void CopyActionLogCommandExecute(IActionTask actionTaskToCopy)
        {
            // The command parameter is the bound task; a null task, or a null Message passed to
            // SetText, throws here.
            System.Windows.Clipboard.SetText(actionTaskToCopy.Message);
        }

        public ObservableCollection<IActionTask> ActionTasks { get; }

        public System.Windows.Input.ICommand CopyActionLogCommand { get; private set; }
    }
}
