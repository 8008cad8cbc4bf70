// Stand-in for DevExpress WPF types, written from this program's callers: the wizard service that
// shows a wizard's pages in a content host.
using System;
using System.Windows;
using System.Windows.Controls;
using DevExpress.Mvvm;
using DevExpress.Mvvm.UI;

namespace DevExpress.Xpf.Core
{
    /// <summary>
    /// Puts the page view found by ViewLocator (by simple or full type name) in ContentHost. The
    /// page gets the view model, or keeps its own, which then gets the parent view model and the
    /// parameter; Current is that view model.
    /// </summary>
    public class WizardService : ServiceBase, IWizardService
    {
        public static readonly DependencyProperty ContentHostProperty =
            DependencyProperty.Register(nameof(ContentHost), typeof(ContentControl), typeof(WizardService));

        public ContentControl ContentHost
        {
            get => (ContentControl)this.GetValue(ContentHostProperty);
            set => this.SetValue(ContentHostProperty, value);
        }

        public object Current { get; private set; }

        public void Navigate(string documentType, object viewModel, object parameter, object parentViewModel)
        {
            var host = this.ContentHost ?? throw new InvalidOperationException("The WizardService has no ContentHost.");
            host.Content = ViewHelper.CreateView(documentType, viewModel, parameter, parentViewModel, out var current);
            this.Current = current;
        }
    }
}
