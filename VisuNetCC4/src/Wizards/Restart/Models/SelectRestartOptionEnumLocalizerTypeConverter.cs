using System.Resources;
using VisuNetCC4.Properties;
using VisuNetCC4.Shared.Localization;

namespace VisuNetCC4.Wizards.Restart.Models
{
    /// <summary>
    /// Translation of the restart options shown in the restart wizard.
    /// </summary>
    public class SelectRestartOptionEnumLocalizerTypeConverter : EnumLocalizerTypeConverterBase<SelectRestartOptionEnum>
    {
        protected override ResourceManager ResourceManager
        {
            get { return Enums.ResourceManager; }
        }
    }
}
