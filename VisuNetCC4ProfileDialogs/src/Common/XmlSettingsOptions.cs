using System;

namespace VisuNetCC4.ProfileDialogs.Common
{
    /// <summary>
    /// How an XmlSetting property is stored and read. The options combine.
    /// </summary>
    [Flags]
    public enum XmlSettingsOptions
    {
        None = 0,

        /// <summary>
        /// Stored AES-encrypted in Base64.
        /// </summary>
        Encrypted = 1,

        /// <summary>
        /// Read before the other settings.
        /// </summary>
        LoadFirst = 2,

        /// <summary>
        /// A missing element leaves the property as it is (or sets the default, if one is given).
        /// </summary>
        Optional = 4
    }
}
