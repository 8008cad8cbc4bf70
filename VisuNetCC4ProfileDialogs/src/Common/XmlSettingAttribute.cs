using System;

namespace VisuNetCC4.ProfileDialogs.Common
{
    /// <summary>
    /// Marks a property that is read from and written to the child element of the profile's
    /// settings XML that has the property's name. Inherited, because the base class reads it from
    /// the generated POCO subclasses.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, Inherited = true)]
    public class XmlSettingAttribute : Attribute
    {
        /// <summary>
        /// nullValue is the value used when the element is missing; null means no default.
        /// </summary>
        public XmlSettingAttribute(XmlSettingsOptions nullHandling = XmlSettingsOptions.None, string nullValue = null)
        {
            Options = nullHandling;
            Default = nullValue;
        }

        public XmlSettingAttribute(string default_value)
            : this(XmlSettingsOptions.None, default_value)
        {
        }

        public XmlSettingsOptions Options { get; }

        public string Default { get; }

        public bool HasDefault => Default != null;

        public bool IsEncrypted => Options.HasFlag(XmlSettingsOptions.Encrypted);

        public bool IsRequired => !Options.HasFlag(XmlSettingsOptions.Optional);

        /// <summary>
        /// Settings load in ascending priority: LoadFirst gives 0, every other setting 1.
        /// </summary>
        public int Priority => Options.HasFlag(XmlSettingsOptions.LoadFirst) ? 0 : 1;
    }
}
