namespace VisuNetCC4.Wizards.General.Models
{
    /// <summary>
    /// What a wizard hands a page as its navigation parameter (PageViewModelBase keeps it). The
    /// wizards here hand none: a page's Next and Back follow its ISupportWizardNextCommand and
    /// ISupportWizardBackCommand.
    /// </summary>
    public class PageButtonModel
    {
    }
}
