using System.ComponentModel;

namespace VisuNetCC4.Wizards.Restart.Models
{
    /// <summary>
    /// This enum is used to display restart options in combo boxes easily.
    /// </summary>
    [TypeConverter(typeof(SelectRestartOptionEnumLocalizerTypeConverter))]
    public enum SelectRestartOptionEnum
    {
        /// <summary>
        /// Leaves the current protection setting unchanged during the restart.
        /// </summary>
        DontModify = 0,
        Protect = 1,
        Unprotect = 2
    }
}
