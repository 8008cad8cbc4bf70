using System;
using System.Collections.Generic;
using System.Linq;
using VisuNetCC4.Wizards.Restart.Models;

namespace VisuNetCC4.Wizards.Restart.Pages
{
    /// <summary>
    /// Lets the user choose what the restart does with the write protection; the choice goes to
    /// the action model when the user goes on.
    /// </summary>
    public class SelectRestartOptionPageViewModel : PageViewModelBase
    {
        private SelectRestartOptionEnum restartOption;

        public IEnumerable<SelectRestartOptionEnum> RestartOptions { get; } = Enum.GetValues(typeof(SelectRestartOptionEnum)).Cast<SelectRestartOptionEnum>().ToList();

        public SelectRestartOptionEnum RestartOption
        {
            get => this.restartOption;
            set => this.SetProperty(ref this.restartOption, value);
        }

        public override void OnLoaded()
        {
            if (IsInDesignMode)
            {
                return;
            }

            this.RestartOption = ((ActionRestartModel)this.Parent.ActionModel).RestartOption;
        }

        public override void OnInternalNext(object sender, EventArgs eventArgs)
        {
            ((ActionRestartModel)this.Parent.ActionModel).RestartOption = this.RestartOption;
        }
    }
}
