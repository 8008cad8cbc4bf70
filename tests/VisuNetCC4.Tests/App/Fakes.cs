using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using DevExpress.Mvvm;

namespace VisuNetCC4.Tests.App
{
    /// <summary>
    /// Answers each dialog with its first command, after letting the test fill in the view model;
    /// a first command that cannot execute or that cancels gives the cancel command.
    /// </summary>
    internal class FakeDialogService : IDialogService
    {
        public Action<object> FillIn { get; set; } = vm => { };

        public List<string> Shown { get; } = new List<string>();

        public UICommand ShowDialog(IEnumerable<UICommand> dialogCommands, string title, string documentType, object viewModel, object parameter, object parentViewModel)
        {
            Shown.Add(documentType);
            FillIn(viewModel);
            var ok = dialogCommands.First();
            var args = new CancelEventArgs();
            if (ok.Command != null && !ok.Command.CanExecute(args))
            {
                // The dialog's OK button is disabled.
                return dialogCommands.Single(c => c.IsCancel);
            }

            ok.Command?.Execute(args);
            return args.Cancel ? dialogCommands.Single(c => c.IsCancel) : ok;
        }
    }

    internal class FakeMessageBoxService : IMessageBoxService
    {
        public List<string> Messages { get; } = new List<string>();

        public MessageResult Answer { get; set; } = MessageResult.OK;

        public MessageResult Show(string messageBoxText, string caption, MessageButton button, MessageIcon icon, MessageResult defaultResult)
        {
            Messages.Add(messageBoxText);
            return Answer;
        }
    }
}
