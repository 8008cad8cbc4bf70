using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Windows.Input;
using DevExpress.Mvvm;
using VisuNetCC4.Infrastructure;
using VisuNetCC4.Interfaces;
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
            this.FinishCommand = new DelegateCommand(this.OnFinished, this.CanFinish);
            this.NextCommand = new DelegateCommand(this.OnBaseNext, this.CanBaseNext);
            this.BackCommand = new DelegateCommand(this.OnBaseBack, this.CanBaseBack);
        }

        /// <summary>
        /// Next needs a page after the current one and the current page's consent
        /// (ISupportWizardNextCommand.CanGoForward).
        /// </summary>
        internal bool CanBaseNext()
        {
            return this.currentPageIndex + 1 < this.WizardPageList.Count
                && ((this.WizardService?.Current as ISupportWizardNextCommand)?.CanGoForward ?? true);
        }

        internal bool CanBaseBack()
        {
            return this.currentPageIndex > 0
                && ((this.WizardService?.Current as ISupportWizardBackCommand)?.CanGoBack ?? true);
        }

        /// <summary>
        /// The wizard is finished on its last page, where its action tasks run.
        /// </summary>
        internal bool CanFinish()
        {
            return this.currentPageIndex == this.WizardPageList.Count - 1;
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
        /// Stays a valid index into WizardPageList. OnLoaded indexes the list directly and throws if
        /// it is empty.
        /// </summary>
        internal int currentPageIndex = 0;
        public bool LastDirectionNext = true;

        public virtual void RefreshActionModel()
        {
        }

        /// <summary>
        /// Shows the wizard in a dialog; Finish closes it on the last page.
        /// </summary>
        public void ShowDialog(string title)
        {
            var finishCommand = new UICommand { Caption = Properties.Strings.Wizard_Finish, IsDefault = true, Command = FinishCommand };
            var cancelCommand = new UICommand { Caption = Properties.Strings.DialogButton_Cancel, IsCancel = true };
            IoC.Instance.Get<IDialogService>().ShowDialog(new[] { finishCommand, cancelCommand }, title, nameof(WizardView), this);
        }

        public List<XmlRMDevice> OriginalTargetDevices { get; }

        /// <summary>
        /// The tasks the wizard has queued in the action service, one per device of the action
        /// model; empty until its task runner page is shown.
        /// </summary>
        public ObservableCollection<IActionTask> ActionTasks { get; } = new ObservableCollection<IActionTask>();

        /// <summary>
        /// Queues the action model's tasks in the action service, the first time only, and returns
        /// them.
        /// </summary>
        internal IList<IActionTask> StartActionTasks()
        {
            if (this.ActionTasks.Count == 0)
            {
                var actionTasks = this.ActionModel.CreateActionTasks().ToList();
                actionTasks.ForEach(this.ActionTasks.Add);
                IoC.Instance.Get<IActionService>().AddActionTasks(actionTasks);
            }

            return this.ActionTasks;
        }
        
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
            // Shows the page at the current index.
            this.WizardService.Navigate(this.WizardPageList[this.currentPageIndex].PageType.FullName, this.WizardPageList[this.currentPageIndex].PageButtonModel, this);
        }

        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Can not be avoided")]
        internal void OnBaseNext()
        {
            // The current page may still refuse to be left.
            var goForward = new CancelEventArgs();
            (this.WizardService?.Current as ISupportWizardNextCommand)?.OnGoForward(goForward);
            if (goForward.Cancel)
            {
                return;
            }

            // Pages subscribed through PageViewModelBase react before the index changes.
            this.OnInternalNext?.Invoke(this, new EventArgs());

            // Should be called before the current page-index will be increased.
            this.BeforeOnNext();

            // If there is no next page, the index stays on the last page, and AfterOnNext still
            // runs.
            if (this.currentPageIndex + 1 >= this.WizardPageList.Count)
            {
                Log.Error(this, "The wizard try to navigate to the next page, but he could not found one.", null);
            }
            else
            {
                this.currentPageIndex += 1;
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
            var goBack = new CancelEventArgs();
            (this.WizardService?.Current as ISupportWizardBackCommand)?.OnGoBack(goBack);
            if (goBack.Cancel)
            {
                return;
            }

            this.OnInternalBack?.Invoke(this, new EventArgs());

            // Should be called before the current page-index will be decreased.
            this.BeforeOnBack();

            // Back at the first page leaves the index at 0.
            if (this.currentPageIndex <= 0)
            {
                Log.Error(this, "The wizard try to navigate to the page before, but he could not found it.", null);
            }
            else
            {
                this.currentPageIndex -= 1;
                this.LastDirectionNext = false;
                this.WizardService.Navigate(this.WizardPageList[this.currentPageIndex].PageType.FullName, this.WizardPageList[this.currentPageIndex].PageButtonModel, this);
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
