/*
 * Forwards dialog requests to the main window's dialog service. That service is looked up from the
 * IoC container on every call rather than stored.
 */
using DevExpress.Mvvm;
using System.Collections.Generic;
using VisuNetCC4.Infrastructure;
using VisuNetCC4.Views.Main;

namespace VisuNetCC4.Services
{
    class DialogService : IDialogService
    {
        public IDialogService InternalDialogService => IoC.Instance.Get<MainWindow>().DialogService;

        public UICommand ShowDialog(IEnumerable<UICommand> dialogCommands, string title, string documentType, object viewModel, object parameter, object parentViewModel)
        {
            return InternalDialogService.ShowDialog(dialogCommands, title, documentType, viewModel, parameter, parentViewModel);
        }
    }
}
