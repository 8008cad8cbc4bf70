using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Input;
using DevExpress.Mvvm;
using VisuNetCC4.Infrastructure;
using VisuNetCC4.Models;
using VisuNetCC4.Wizards.General.Models;

namespace VisuNetCC4.Wizards
{
    /// <summary>
    /// Base class for step-by-step wizards. Subclasses fill WizardPageList and WizardCategorySteps.
    /// currentPageIndex points into WizardPageList, and navigation moves it by one step.
    /// </summary>
    public abstract class WizardViewModel : ViewModelBase
    {
        public List<XmlRMDevice> WorkingCopyTargetDevices { get; } = new List<XmlRMDevice>();

        /// <summary>
        /// Height of the modal Wizard container
        /// </summary>
        public int WizardHeight { get; set; } = 400;

        /// <summary>
        /// Width of the modal Wizard container
        /// </summary>
        public int WizardWidth { get; set; } = 700;

        public WizardViewModel(IList<XmlRMDevice> selectedRms)
        {
            // The selected devices are copied, so later changes to the caller's list do not affect
            // the wizard.
            this.OriginalTargetDevices = new List<XmlRMDevice>(selectedRms);
            this.CreateCommands();
        }

        /// <summary>
        /// All the Installation related Models, which are specific for an install action 
        /// </summary>
        public IEnumerable<XmlRMDevice> InitialSelectedRms { get; private set; }

        #region Commands
        public ICommand FinishCommand { get; private set; }
        public ICommand ViewLoadedCommand { get; private set; }
        public ICommand NextCommand { get; private set; }
        public ICommand BackCommand { get; private set; }

        private void CreateCommands()
        {
            this.ViewLoadedCommand = new DelegateCommand(this.OnLoaded);
            this.FinishCommand = new DelegateCommand(this.OnFinished);
            this.NextCommand = new DelegateCommand(this.OnBaseNext);
            this.BackCommand = new DelegateCommand(this.OnBaseBack);
        }
        #endregion

        /// <summary>
        /// A Categorystep is e.g. "Upload version".
        /// Often you have multiple steps for one category (e.g. "Upload Version 1 of 3"
        ///  
        /// The <see cref="CurrentWizardStep"/> is used to define which
        /// Category is displayed at the top of the Upcount Wizard.
        /// </summary>
        public ObservableCollection<string> WizardCategorySteps { get; } = new ObservableCollection<string>();

        private int currentWizardStep;
        public int CurrentWizardStep
        {
            get => this.currentWizardStep;
            set => this.SetProperty(ref this.currentWizardStep, value, () => this.CurrentWizardStep);
        }
        /// <summary>
        /// All the InstallAction related Models, which are specific for an install action 
        /// </summary>
        public ActionModelBase ActionModel { get;  set; }

        internal IWizardService WizardService => this.GetService<IWizardService>();

        /// <summary>
        /// Tells the WizardViewModel that the user selected the Next button.
        /// So the WizardViewModel can prepare whatever before the user clicks next.
        /// </summary>
        public event EventHandler<EventArgs> OnInternalNext;

        /// <summary>
        /// Tells the WizardViewModel that the user selected the Back button.
        /// So the WizardViewModel can prepare whatever before the user clicks back.
        /// </summary>
        public event EventHandler<EventArgs> OnInternalBack;

        /// <summary>
        /// New method for reusing the Wizards in the CC
        /// </summary>
        public List<WizardPageItem> WizardPageList { get; } = new List<WizardPageItem>();

        /// <summary>
        /// Must stay a valid index into WizardPageList. OnLoaded indexes the list directly and
        /// throws if it is empty.
        /// </summary>
        internal int currentPageIndex = 0;
        public bool LastDirectionNext = true;

        public virtual void RefreshActionModel()
        {
        }

        public List<XmlRMDevice> OriginalTargetDevices { get; }
        
        public void RemovePages(Type typeOfPageToRemove)
        {
            // Removes every page of that type, not just the first one.
            this.WizardPageList.RemoveAll(x => x.PageType == typeOfPageToRemove);
        }

        public void AddPages(int pagesCount, Type pageTypeToAdd, int pageCategoryToAdd, Type pageTypeOfPageBefore)
        {
            // If the type appears more than once, the last match wins. Example: with pages [A, B,
            // A], a lookup for A gives index 2.
            int pageIndexOfPageBefore = -1;
            for (int i = 0; i < this.WizardPageList.Count; i++)
            {
                if (this.WizardPageList[i].PageType == pageTypeOfPageBefore)
                {
                    pageIndexOfPageBefore = i;
                }
            }

            if (pageIndexOfPageBefore == -1)
            {
                Log.Error(this, "Could not find the Page before " + pageTypeOfPageBefore.FullName, null);
                return;
            }

            // New pages go directly after the anchor in order. Example: anchor at 1 and pagesCount
            // 2 inserts at 2 and 3.
            for (int i = 1; i <= pagesCount; i++)
            {
                this.WizardPageList.Insert(pageIndexOfPageBefore + i, new WizardPageItem
                {
                    PageType = pageTypeToAdd,
                    PageCategory = pageCategoryToAdd
                });
            }
        }

        internal virtual void OnFinished()
        {
        }

        [SuppressMessage("ReSharper", "ExplicitCallerInfoArgument")]
        internal virtual void OnLoaded()
        {
            // Shows the page at the current index. Only forward navigation calls Navigate; Back
            // relies on some other mechanism to change the view.
            this.WizardService.Navigate(this.WizardPageList[this.currentPageIndex].PageType.FullName, this.WizardPageList[this.currentPageIndex].PageButtonModel, this);
        }

        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Can not be avoided")]
        internal void OnBaseNext()
        {
            // Pages subscribed through PageViewModelBase react before the index changes.
            this.OnInternalNext?.Invoke(this, new EventArgs());

            // Should be called before the current page-index will be increased.
            this.BeforeOnNext();

            this.currentPageIndex += 1;
            // If there is no next page, the index is still left past the end, and AfterOnNext
            // still runs.
            if (this.currentPageIndex + 1 > this.WizardPageList.Count)
            {
                Log.Error(this, "The wizard try to navigate to the next page, but he could not found one.", null);
            }
            else
            {
                this.LastDirectionNext = true;
                this.WizardService.Navigate(this.WizardPageList[this.currentPageIndex].PageType.FullName, this.WizardPageList[this.currentPageIndex].PageButtonModel, this);
                this.CurrentWizardStep = this.WizardPageList[this.currentPageIndex].PageCategory;
            }

            this.AfterOnNext();
        }

        /// <summary>
        /// Override if you need another action than just viewing what is the next step and increasing the counter for
        /// the current page-index.
        /// Should always call this base if you override that and do not call this.OnBaseNext().
        /// </summary>
        internal virtual void BeforeOnNext()
        {
        }

        /// <summary>
        /// Override if you need another action than just viewing what is the next step and increasing the counter for
        /// the current page-index.
        /// Should always call this base if you override that and do not call this.OnBaseNext().
        /// </summary>
        internal virtual void AfterOnNext()
        {
        }

        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Can not be avoided")]
        internal void OnBaseBack()
        {
            this.OnInternalBack?.Invoke(this, new EventArgs());

            // Should be called before the current page-index will be decreased.
            this.BeforeOnBack();

            // Back at the first page leaves the index at -1. A following Next then brings it back
            // to 0.
            this.currentPageIndex -= 1;
            if (this.currentPageIndex < 0)
            {
                Log.Error(this, "The wizard try to navigate to the page before, but he could not found it.", null);
            }
            else
            {
                this.LastDirectionNext = false;
                // Only the category indicator is updated here. There is no Navigate call, unlike
                // in OnBaseNext.
                this.CurrentWizardStep = this.WizardPageList[this.currentPageIndex].PageCategory;
            }

            this.AfterOnBack();
        }

        /// <summary>
        /// Override if you need another action than just viewing what is the previous step and decreasing the counter
        /// for the current page-index.
        /// Should always call this base if you override that and do not call this.OnBaseBack().
        /// </summary>
        internal virtual void BeforeOnBack()
        {
        }

        /// <summary>
        /// Override if you need another action than just viewing what is the previous step and decreasing the counter
        /// for the current page-index.
        /// Should always call this base if you override that and do not call this.OnBaseBack().
        /// </summary>
        internal virtual void AfterOnBack()
        {
        }
    }
}
