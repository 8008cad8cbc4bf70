// Stand-in for the DevExpress.Mvvm library: the view service interfaces and their extension methods.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;

namespace DevExpress.Mvvm
{
    public interface IMessageBoxService
    {
        MessageResult Show(string messageBoxText, string caption, MessageButton button, MessageIcon icon, MessageResult defaultResult);
    }

    public interface IDialogService
    {
        UICommand ShowDialog(IEnumerable<UICommand> dialogCommands, string title, string documentType, object viewModel, object parameter, object parentViewModel);
    }

    public interface IDocument
    {
        object Id { get; set; }

        object Title { get; set; }

        void Show();
    }

    public interface IDocumentManagerService
    {
        IEnumerable<IDocument> Documents { get; }

        IDocument CreateDocument(string documentType, object viewModel, object parameter, object parentViewModel);
    }

    public interface INavigationService
    {
        void Navigate(string viewType, object viewModel, object param, object parentViewModel, bool saveToJournal);
    }

    /// <summary>
    /// Shows a wizard's pages one at a time; Current is the view model of the page shown.
    /// </summary>
    public interface IWizardService
    {
        object Current { get; }

        void Navigate(string documentType, object viewModel, object parameter, object parentViewModel);
    }

    public interface ISupportWizardNextCommand
    {
        bool CanGoForward { get; }

        void OnGoForward(CancelEventArgs e);
    }

    public interface ISupportWizardBackCommand
    {
        bool CanGoBack { get; }

        void OnGoBack(CancelEventArgs e);
    }

    public interface IFileInfo
    {
        string DirectoryName { get; }

        string Name { get; }
    }

    public interface IOpenFileDialogService
    {
        string Title { get; set; }

        string Filter { get; set; }

        IFileInfo File { get; }

        bool ShowDialog(Action<CancelEventArgs> fileOK = null, string directoryName = null);
    }

    public interface ISaveFileDialogService
    {
        IFileInfo File { get; }

        bool ShowDialog();
    }

    public interface IFolderBrowserDialogService
    {
        string ResultPath { get; }

        bool ShowDialog();
    }

    public static class MessageBoxServiceExtensions
    {
        public static MessageResult ShowMessage(this IMessageBoxService service, string messageBoxText, string caption, MessageButton button, MessageIcon icon)
        {
            return service.Show(messageBoxText, caption, button, icon, MessageResult.None);
        }

        public static MessageResult ShowMessage(this IMessageBoxService service, string messageBoxText, string caption, MessageButton button, MessageIcon icon, MessageResult defaultResult)
        {
            return service.Show(messageBoxText, caption, button, icon, defaultResult);
        }
    }

    public static class DialogServiceExtensions
    {
        public static UICommand ShowDialog(this IDialogService service, IEnumerable<UICommand> dialogCommands, string title, string documentType, object viewModel)
        {
            return service.ShowDialog(dialogCommands, title, documentType, viewModel, null, null);
        }

        /// <summary>
        /// The buttons are UICommands whose Id is their MessageResult; the first is the default
        /// button and the last the cancel button. None is returned when the dialog closes without one.
        /// </summary>
        public static MessageResult ShowDialog(this IDialogService service, MessageButton dialogButtons, string title, string documentType, object viewModel)
        {
            var results = dialogButtons == MessageButton.OK ? new[] { MessageResult.OK }
                : dialogButtons == MessageButton.OKCancel ? new[] { MessageResult.OK, MessageResult.Cancel }
                : dialogButtons == MessageButton.YesNo ? new[] { MessageResult.Yes, MessageResult.No }
                : new[] { MessageResult.Yes, MessageResult.No, MessageResult.Cancel };
            var commands = results.Select((x, i) => new UICommand { Id = x, Caption = x.ToString(), IsDefault = i == 0, IsCancel = i == results.Length - 1 }).ToList();
            var result = service.ShowDialog(commands, title, documentType, viewModel, null, null);
            return result?.Id is MessageResult id ? id : MessageResult.None;
        }
    }

    public static class DocumentManagerServiceExtensions
    {
        public static IDocument CreateDocument(this IDocumentManagerService service, string documentType, object viewModel)
        {
            return service.CreateDocument(documentType, viewModel, null, null);
        }

        public static IDocument FindDocumentById(this IDocumentManagerService service, object id)
        {
            return service.Documents.FirstOrDefault(x => Equals(x.Id, id));
        }
    }

    public static class WizardServiceExtensions
    {
        public static void Navigate(this IWizardService service, string documentType, object parameter, object parentViewModel)
        {
            service.Navigate(documentType, null, parameter, parentViewModel);
        }
    }

    public static class FileInfoExtensions
    {
        public static string GetFullName(this IFileInfo fileInfo)
        {
            return Path.Combine(fileInfo.DirectoryName, fileInfo.Name);
        }
    }
}
