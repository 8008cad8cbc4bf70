/*
 * Gives the designer fixed sample data: three step names and a current step.
 */
using System.Collections.Generic;

namespace VisuNetCC4.Wizards
{
    class WizardViewModelDesignTime
    {
        public List<string> WizardCategorySteps
        {
            get
            {
                var stepNames = new List<string>();
                stepNames.Add("First step");
                stepNames.Add("Second step");
                stepNames.Add("Third step");

                return stepNames;
            }
        }

        /// <summary>
        /// Read as a zero-based index, 2 selects "Third step".
        /// </summary>
        public int CurrentWizardStep => 2;
    }
}
