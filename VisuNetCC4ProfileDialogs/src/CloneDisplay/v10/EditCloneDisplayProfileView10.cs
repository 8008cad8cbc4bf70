using VisuNetCC4.ProfileDialogs.CloneDisplay.v13;

namespace VisuNetCC4.ProfileDialogs.CloneDisplay.v10
{
    /// <summary>
    /// The 1.0 editor has the settings of the 1.3 one.
    /// </summary>
    public class EditCloneDisplayProfileView10 : EditCloneDisplayProfileView13
    {
    }
}
