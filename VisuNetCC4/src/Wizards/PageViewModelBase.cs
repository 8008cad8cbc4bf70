using System.Windows.Input;
using DevExpress.Mvvm;
using VisuNetCC4.Wizards.General.Models;

namespace VisuNetCC4.Wizards
{
    /// <summary>
    /// Base class for wizard pages. While the page is loaded, it subscribes to the parent wizard's
    /// Next and Back events.
    /// </summary>
    public class PageViewModelBase : ViewModelBase, ISupportParameter
    {
        public ICommand LoadedCommand { get; set; }
        public ICommand UnloadedCommand { get; set; }

        /// <summary>
        /// The WizardService of the Parent ViewModel
        /// </summary>
        protected IWizardService WizardService => this.GetService<IWizardService>();

        /// <summary>
        /// The ViewModel from which this Page is shown.
        /// </summary>
        protected WizardViewModel Parent => ((ISupportParentViewModel)this).ParentViewModel as WizardViewModel;

        public PageViewModelBase()
        {
            this.LoadedCommand = new DelegateCommand(this.OnLoadedBase);
            this.UnloadedCommand = new DelegateCommand(this.OnUnloadedBase);
        }

        public void OnLoadedBase()
        {
            // Handlers are added on load and removed on unload. This keeps unloaded pages from
            // reacting, but load and unload must come in pairs or handlers will be added twice.
            this.Parent.OnInternalNext += this.OnInternalNext;
            this.Parent.OnInternalBack += this.OnInternalBack;
            this.OnLoaded();
        }

        public virtual void OnLoaded() { }

        public void OnUnloadedBase()
        {           
            this.Parent.OnInternalNext -= this.OnInternalNext;
            this.Parent.OnInternalBack -= this.OnInternalBack;
            this.OnUnloaded();
        }

        public virtual void OnUnloaded() { }

        /// <summary>
        /// Sends a ButtonClick signal back to the Parent ViewModel (e.g. for enabling the Next-Button first after some properties or enough Models have been selected)
        /// </summary>
        public virtual void OnInternalNext(object sender, System.EventArgs eventArgs) { }
        public virtual void OnInternalBack(object sender, System.EventArgs eventArgs) { }

        public virtual PageButtonModel PageButtonModel { get; protected set; }

        object ISupportParameter.Parameter
        {
            get => this.PageButtonModel;
            // The navigation parameter must be a PageButtonModel or null. Any other type throws
            // InvalidCastException.
            set => this.PageButtonModel = (PageButtonModel)value;
        }

        public bool ShowBackButton { get; set; }
        public bool ShowNextButton { get; set; }
        public bool ShowExecuteButton { get; set; }
        public bool ShowCancelButton { get; set; }
        public bool ShowFinishButton { get; set; }
    }
}
