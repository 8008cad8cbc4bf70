// Stand-in for DevExpress WPF types, written from this program's callers: the base of the UI
// services declared in Interaction.Behaviors.
using System.Windows;
using DevExpress.Mvvm.UI.Interactivity;

namespace DevExpress.Mvvm.UI
{
    /// <summary>
    /// Registers itself, under its Name, in the service container of the view model that is the
    /// DataContext of the element it is attached to, and moves along when the DataContext changes.
    /// </summary>
    public abstract class ServiceBase : Behavior
    {
        private ISupportServices viewModel;

        protected override void OnAttached()
        {
            if (this.AssociatedObject is FrameworkElement element)
            {
                element.DataContextChanged += this.OnDataContextChanged;
                this.Register(element.DataContext as ISupportServices);
            }
        }

        protected override void OnDetaching()
        {
            if (this.AssociatedObject is FrameworkElement element)
            {
                element.DataContextChanged -= this.OnDataContextChanged;
            }

            this.Register(null);
        }

        protected override void OnNameChanged()
        {
            this.Register(this.viewModel);
        }

        /// <summary>
        /// The window of the element the service is attached to, if it is shown; dialogs use it as
        /// their owner.
        /// </summary>
        protected Window GetOwnerWindow()
        {
            if (this.AssociatedObject == null || !this.AssociatedObject.CheckAccess())
            {
                return null;
            }

            var window = Window.GetWindow(this.AssociatedObject);
            return window != null && window.IsVisible ? window : null;
        }

        private void OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            this.Register(e.NewValue as ISupportServices);
        }

        private void Register(ISupportServices newViewModel)
        {
            this.viewModel?.ServiceContainer.UnregisterService(this);
            this.viewModel = newViewModel;
            this.viewModel?.ServiceContainer.RegisterService(this.Name, this);
        }
    }
}
