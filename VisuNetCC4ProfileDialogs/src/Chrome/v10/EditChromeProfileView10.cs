using VisuNetCC4.ProfileDialogs.Chrome.v12;

namespace VisuNetCC4.ProfileDialogs.Chrome.v10
{
    /// <summary>
    /// The 1.0 editor has the settings of the 1.2 one.
    /// </summary>
    public class EditChromeProfileView10 : EditChromeProfileView12
    {
    }
}
