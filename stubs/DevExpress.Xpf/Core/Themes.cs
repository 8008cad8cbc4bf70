// Stand-in for DevExpress WPF types, written from this program's callers: the application theme
// name.
namespace DevExpress.Xpf.Core
{
    /// <summary>
    /// The stand-in has no themes: the name is kept and nothing is restyled.
    /// </summary>
    public static class ApplicationThemeHelper
    {
        public static string ApplicationThemeName { get; set; }

        public static void UpdateApplicationThemeName()
        {
        }
    }

    public static class Theme
    {
        public const string Office2013Name = "Office2013";
    }
}
