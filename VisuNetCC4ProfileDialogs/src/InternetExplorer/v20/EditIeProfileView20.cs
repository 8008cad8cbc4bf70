using VisuNetCC4.ProfileDialogs.InternetExplorer.v12;

namespace VisuNetCC4.ProfileDialogs.InternetExplorer.v20
{
    /// <summary>
    /// The 2.0 editor has the settings of the 1.2 one.
    /// </summary>
    public class EditIeProfileView20 : EditIeProfileView12
    {
    }
}
