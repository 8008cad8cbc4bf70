namespace VisuNetCC4.ProfileDialogs.VNC.v13
{
    using VisuNetCC4.ProfileDialogs.CloneDisplay.v13.Enum;
    using System.Resources;
    using VisuNetCC4.Resources.LanroLin5.VNCClient;
    using VisuNetCC4.Shared.Localization;

    /// <summary>
    /// A localizable type converter.
    /// </summary>
    internal class VncCursorModeEnumConverter : EnumLocalizerTypeConverterBase<VncCursorModeEnum>
    {
        /// <summary>
        /// Gets the resource manager with the VNC client resources.
        /// </summary>
        protected override ResourceManager ResourceManager => Enums.ResourceManager;

        /// <summary>
        /// Gets the prefix of the key to build the resource key.
        /// </summary>
        protected override string Prefix => "CursorMode";
    }
}
