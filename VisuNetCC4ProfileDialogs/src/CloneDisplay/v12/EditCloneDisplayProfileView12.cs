using VisuNetCC4.ProfileDialogs.CloneDisplay.v13;

namespace VisuNetCC4.ProfileDialogs.CloneDisplay.v12
{
    /// <summary>
    /// The 1.2 editor has the settings of the 1.3 one.
    /// </summary>
    public class EditCloneDisplayProfileView12 : EditCloneDisplayProfileView13
    {
    }
}
