using System;

namespace VisuNetCC4.Wizards.General.Models
{
    /// <summary>
    /// One page of a wizard: the type of its view, the index of its category in the wizard's
    /// category steps, and what the wizard hands the page when it shows it.
    /// </summary>
    public class WizardPageItem
    {
        public Type PageType { get; set; }

        public int PageCategory { get; set; }

        public PageButtonModel PageButtonModel { get; set; }
    }
}
