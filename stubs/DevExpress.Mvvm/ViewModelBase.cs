// Stand-in for the DevExpress.Mvvm library: ViewModelBase with its parent view model and services.
using System;
using System.Linq.Expressions;
using DevExpress.Mvvm.POCO;

namespace DevExpress.Mvvm
{
    public interface ISupportParentViewModel
    {
        object ParentViewModel { get; set; }
    }

    public interface ISupportParameter
    {
        object Parameter { get; set; }
    }

    public abstract class ViewModelBase : BindableBase, ISupportParentViewModel, ISupportServices
    {
        private object parentViewModel;
        private IServiceContainer serviceContainer;

        /// <summary>
        /// Always false in this stub, whereas the library reports true when the view model is
        /// created inside a XAML designer.
        /// </summary>
        public static bool IsInDesignMode => false;

        object ISupportParentViewModel.ParentViewModel
        {
            get => this.parentViewModel;
            set
            {
                if (this.parentViewModel != value)
                {
                    this.parentViewModel = value;
                    this.OnParentViewModelChanged(value);
                }
            }
        }

        IServiceContainer ISupportServices.ServiceContainer => this.serviceContainer ?? (this.serviceContainer = new ServiceContainer(this));

        protected T GetService<T>() where T : class
        {
            return ((ISupportServices)this).ServiceContainer.GetService<T>();
        }

        protected T GetService<T>(string key) where T : class
        {
            return ((ISupportServices)this).ServiceContainer.GetService<T>(key);
        }

        protected virtual void OnParentViewModelChanged(object parentViewModel)
        {
        }

        /// <summary>
        /// Re-queries the command that ViewModelSource made for the method, if this view model has one.
        /// </summary>
        protected void RaiseCanExecuteChanged(Expression<Action> commandMethodExpression)
        {
            (POCOViewModelExtensions.FindCommand(this, commandMethodExpression) as IDelegateCommand)?.RaiseCanExecuteChanged();
        }
    }
}
