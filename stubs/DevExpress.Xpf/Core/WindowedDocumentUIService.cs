// Stand-in for DevExpress WPF types, written from this program's callers: the document service
// that shows each document in a window of its own.
using System.Collections.Generic;
using System.Windows;
using DevExpress.Mvvm;
using DevExpress.Mvvm.UI;

namespace DevExpress.Xpf.Core
{
    /// <summary>
    /// A document is a window hosting the view found by ViewLocator, with the view model as its
    /// DataContext. It is listed in Documents from its creation until its window closes.
    /// </summary>
    public class WindowedDocumentUIService : ServiceBase, IDocumentManagerService
    {
        private readonly List<IDocument> documents = new List<IDocument>();

        public IEnumerable<IDocument> Documents => this.documents;

        public IDocument CreateDocument(string documentType, object viewModel, object parameter, object parentViewModel)
        {
            var view = ViewHelper.CreateView(documentType, viewModel, parameter, parentViewModel, out _);
            var owner = this.GetOwnerWindow();
            var window = new Window
            {
                Content = view,
                Owner = owner,
                WindowStartupLocation = owner != null ? WindowStartupLocation.CenterOwner : WindowStartupLocation.CenterScreen,
            };
            var document = new WindowDocument(window);
            window.Closed += (s, e) => this.documents.Remove(document);
            this.documents.Add(document);
            return document;
        }

        public class WindowDocument : IDocument
        {
            private readonly Window window;

            internal WindowDocument(Window window)
            {
                this.window = window;
                this.Window = new WindowSurrogate(window);
            }

            /// <summary>
            /// The window the document shows; its Content is the view.
            /// </summary>
            public WindowSurrogate Window { get; }

            public object Id { get; set; }

            public object Title
            {
                get => this.window.Title;
                set => this.window.Title = value?.ToString();
            }

            public void Show()
            {
                this.window.Show();
                this.window.Activate();
            }
        }

        public class WindowSurrogate
        {
            internal WindowSurrogate(Window realWindow)
            {
                this.RealWindow = realWindow;
            }

            public Window RealWindow { get; }
        }
    }
}
