using System.Resources;
using VisuNetCC4.Properties;
using VisuNetCC4.Shared.Localization;
using VisuNetCC4.Wizards.General.Models;

namespace VisuNetCC4.Controls
{
    /// <summary>
    /// Translation of the action task states shown in the action history.
    /// </summary>
    public class ActionTaskStatusLocalizerTypeConverter : EnumLocalizerTypeConverterBase<ActionTaskStatus>
    {
        protected override ResourceManager ResourceManager
        {
            get { return Enums.ResourceManager; }
        }
    }
}
