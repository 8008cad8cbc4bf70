/*
 * Binds profile settings stored as an XML string to public properties that carry
 * XmlSettingAttribute, reading and writing them by reflection. Load parses SettingsXml into Doc,
 * fills the marked properties in Priority order, runs OnLoad, announces all properties and clears
 * IsDirty. Save writes the name and every marked property back into Doc, runs OnSave and
 * serializes Doc into SettingsXml, so it relies on Doc already being set. Two PropertyChanged
 * handlers share the notification stream: one sets IsDirty for names outside IsDirtyIgnore, and
 * the other re-raises IsValid so that bindings query the IDataErrorInfo indexer again.
 */
using DevExpress.Mvvm;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Windows.Media;
using System.Xml.Linq;
using VisuNetCC4.Models;
using VisuNetCC4.Shared.Helper;
using VisuNetCC4.Views.RMDevices.DataTypes;
using VisuNetServiceContracts;
using VisuNetServiceContracts.DataContracts;

namespace VisuNetCC4.ProfileDialogs.Common
{
    public abstract class EditProfileBaseViewModel : ViewModelBase, IDataErrorInfo
    {
        protected const string DEFAULT_DISPLAY_SCREEN_DEVICE_NAME = "";

        protected ISet<string> IsDirtyIgnore;
        protected ProfileItem Profile;
        protected XElement Doc;

        /// <summary>
        /// Names set by the latest load pass and written by the latest save pass; each pass clears
        /// its set first, and optional properties skipped on load are not added.
        /// </summary>
        protected readonly ISet<string> _propertiesLoaded;
        protected readonly ISet<string> _propertiesSaved;
        private string[] _instancePropertyNames;

        public Geometry Icon { get; set; }

        public virtual string ProfileName { get; set; }

        public virtual bool IsDirty { get; set; }

        protected EditProfileBaseViewModel(ProfileItem profile, XmlRMDevice device)
        {
            IsDirtyIgnore = new HashSet<string>();

            _propertiesLoaded = new HashSet<string>();
            _propertiesSaved = new HashSet<string>();

            Profile = profile;
            ProfileName = profile.ReferencedProfile.Name;
            Icon = profile.Icon;
            Device = device;

            DisplayOptions = device?.OfflineData?.ShellInformationData?.AvailableDisplays?.ToList();

            MarkClean();
            // The handlers are attached only after the initial assignments, so setting ProfileName
            // and Icon here does not mark the model dirty.
            RegisterHandlersForMarkingDirty();
            RegisterHandlerForValidation();
        }

        public IList<Display> DisplayOptions { get; protected set; }

        public XmlRMDevice Device { get; protected set; }

        public void Save()
        {
            Profile.ReferencedProfile.Name = ProfileName;

            AutoSaveProperties();
            // OnSave runs after the automatic pass, so a subclass can adjust or add elements on
            // top of what was written, and before serializing, so its changes are kept.
            OnSave();

            Profile.ReferencedProfile.SettingsXml = Doc.ToString();
        }

        protected void Load()
        {
            Doc = XElement.Parse(Profile.ReferencedProfile.SettingsXml);

            AutoLoadProperties();
            OnLoad();

            // Every property is announced for the bindings before the loaded state is marked clean.
            RaisePropertiesChanged();

            // The notifications raised just before run the dirty handler, so clearing IsDirty must
            // come last or a freshly loaded profile would appear modified.
            MarkClean();
        }

        protected virtual void OnSave()
        {
        }

        protected virtual void OnLoad()
        {
        }

        private void AutoSaveProperties()
        {
            _propertiesSaved.Clear();

            foreach (var prop in GetXmlSettingsProperties())
            {
                AutoSaveProperty(prop);
            }
        }

        /// <summary>
        /// Example: a bool property Enabled holding true becomes
        /// &lt;Enabled&gt;true&lt;/Enabled&gt;, and the element is appended to Doc when missing;
        /// with IsEncrypted set, non-blank text is replaced by its Base64 cipher text.
        /// </summary>
        protected virtual void AutoSaveProperty(PropertyInfo prop)
        {
            var xelement = Doc.Element(prop.Name);
            if (xelement == null)
            {
                xelement = new XElement(prop.Name);
                Doc.Add(xelement);
            }

            var save = GetSaveTransform(prop);
            var isEncrypted = GetXmlSettingsAttribute(prop).IsEncrypted;

            xelement.Value = save(prop.GetValue(this));

            if (isEncrypted && !string.IsNullOrWhiteSpace(xelement.Value))
                xelement.Value = Encrypt(xelement.Value);

            _propertiesSaved.Add(prop.Name);
        }

        /// <summary>
        /// Only string, int, long, bool and enum properties are supported, and any other type
        /// throws InvalidOperationException during Save; a null string is written as empty and
        /// bools in lowercase.
        /// </summary>
        private Func<object, string> GetSaveTransform(PropertyInfo prop)
        {
            if (prop.PropertyType == typeof(string))
            {
                return (o) => (string)(o ?? string.Empty);
            }
            else if (prop.PropertyType == typeof(int))
            {
                return (o) => ((int)o).ToString();
            }
            else if (prop.PropertyType == typeof(long))
            {
                return (o) => ((long)o).ToString();
            }
            else if (prop.PropertyType == typeof(bool))
            {
                return (o) => ((bool)o).ToString().ToLowerInvariant();
            }
            else if (prop.PropertyType.IsEnum)
            {
                return (o) => o.ToString();
            }
            else
            {
                throw new InvalidOperationException();
            }
        }

        private void AutoLoadProperties()
        {
            _propertiesLoaded.Clear();

            // Lower Priority values load first; OrderBy is stable, so equal priorities keep the
            // order reflection returned.
            foreach (var prop in GetXmlSettingsProperties().OrderBy(XmlSettingPriority))
            {
                AutoLoadProperty(prop);
            }
        }

        private int XmlSettingPriority(PropertyInfo property)
        {
            var xmlSetting = (XmlSettingAttribute)Attribute.GetCustomAttribute(property, typeof(XmlSettingAttribute));
            return xmlSetting.Priority;
        }

        /// <summary>
        /// A missing element takes the default if one exists. Otherwise a missing optional element
        /// is skipped, and a missing required element is loaded from null, which gives null, 0,
        /// false or the enum's zero value.
        /// </summary>
        protected virtual void AutoLoadProperty(PropertyInfo prop)
        {
            var attribute = GetXmlSettingsAttribute(prop);

            var xelement = Doc.Element(prop.Name);
            var load = GetLoadTransform(prop);

            if (xelement == null && attribute.HasDefault)
            {
                // The default passes through the same load transform, so an int property with the
                // default "5" becomes 5.
                prop.SetValue(this, load(attribute.Default));
                _propertiesLoaded.Add(prop.Name);
                return;
            }

            if (!attribute.IsRequired && xelement == null)
                return;

            // For a missing required encrypted element Decrypt(null) returns an empty string, so a
            // string property becomes empty rather than null.
            var xvalue = attribute.IsEncrypted ? Decrypt(xelement?.Value) : xelement?.Value;
            prop.SetValue(this, load(xvalue));

            _propertiesLoaded.Add(prop.Name);
        }

        protected Func<string, object> GetLoadTransform(PropertyInfo prop)
        {
            if (prop.PropertyType == typeof(string))
            {
                return (s) => s;
            }
            else if (prop.PropertyType == typeof(int))
            {
                return ParseInt;
            }
            else if (prop.PropertyType == typeof(long))
            {
                return ParseLong;
            }
            else if (prop.PropertyType == typeof(bool))
            {
                return ParseBool;
            }
            else if (prop.PropertyType.IsEnum)
            {
                return (o) => ParseEnum(prop.PropertyType, o);
            }
            else
            {
                throw new InvalidOperationException();
            }
        }

        protected IList<PropertyInfo> GetXmlSettingsProperties() =>
            GetType()
                .GetProperties(BindingFlags.Instance | BindingFlags.Public)
                .Where(prop => Attribute.IsDefined(prop, typeof(XmlSettingAttribute)))
                .ToList();

        protected XmlSettingAttribute GetXmlSettingsAttribute(PropertyInfo property) =>
            Attribute.GetCustomAttribute(property, typeof(XmlSettingAttribute)) as XmlSettingAttribute;

        /// <summary>
        /// Trims and lowercases, so " True " gives true; null or any other text such as "yes" gives
        /// false.
        /// </summary>
        protected object ParseBool(string s)
        {
            try
            {
                return bool.Parse(s.Trim().ToLowerInvariant());
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Unparsable, null or out-of-range text yields 0; for example "3000000000" overflows Int32
        /// and loads as 0.
        /// </summary>
        protected object ParseInt(string s)
        {
            try
            {
                return Int32.Parse(s.Trim());
            }
            catch
            {
                return 0;
            }
        }

        protected object ParseLong(string s)
        {
            try
            {
                return Int64.Parse(s.Trim());
            }
            catch
            {
                // Boxed as long so that PropertyInfo.SetValue accepts it for a long property; a
                // plain 0 would box an int and the assignment would fail.
                return (long)0;
            }
        }

        /// <summary>
        /// Enum.Parse is case-sensitive and accepts names or numeric strings; on failure the enum's
        /// zero value is returned.
        /// </summary>
        protected object ParseEnum(Type enumType, string s)
        {
            try
            {
                return Enum.Parse(enumType, s);
            }
            catch
            {
                return Activator.CreateInstance(enumType);
            }
        }

        private void RegisterHandlersForMarkingDirty()
        {
            // Without IsDirty here, the change notification raised when MarkClean clears IsDirty
            // would run MarkDirty and undo it.
            IsDirtyIgnore.Add(nameof(IsDirty));
            IsDirtyIgnore.Add(nameof(IsValid));
            IsDirtyIgnore.Add(nameof(DisplayOptions));

            PropertyChanged += (s, e) =>
            {
                if (IsDirtyIgnore.Contains(e.PropertyName))
                    return;

                MarkDirty();
            };
        }

        protected void MarkDirty()
        {
            IsDirty = true;
        }

        protected void MarkClean()
        {
            IsDirty = false;
        }

        private void RegisterHandlerForValidation()
        {
            // Every other property change, IsDirty included, makes bindings read IsValid again;
            // the guard keeps the handler from reacting to its own notification.
            PropertyChanged += (s, e) =>
            {
                if (e.PropertyName == nameof(IsValid))
                    return;

                RaisePropertyChanged(nameof(IsValid));
            };
        }

        public string Error => string.Empty;

        public virtual string this[string columnName]
        {
            get
            {
                return null;
            }
        }

        private string[] InstancePropertyNames
        {
            get
            {
                // Covers every public instance property, not only the XML-backed ones, so an
                // override of the indexer can reject any of them.
                if (_instancePropertyNames == null)
                {
                    _instancePropertyNames = GetType().GetProperties(BindingFlags.Instance | BindingFlags.Public)
                        .Select(prop => prop.Name).ToArray();
                }

                return _instancePropertyNames;
            }
        }

        /// <summary>
        /// Only null counts as valid; any returned string, even an empty one, makes the property
        /// invalid.
        /// </summary>
        public bool PropertyIsValid(string propName) =>
            this[propName] == null;

        public bool IsValid =>
            InstancePropertyNames.All(PropertyIsValid);

        protected string Encrypt(string text)
        {
            if (string.IsNullOrWhiteSpace(text))
                return string.Empty;

            return Convert.ToBase64String(AesEncryption.EncryptStringToBytes(text));
        }

        protected string Decrypt(string text)
        {
            if (string.IsNullOrWhiteSpace(text))
                return string.Empty;

            // Non-Base64 text makes Convert.FromBase64String throw FormatException, which is not
            // caught here and propagates out of Load.
            return AesEncryption.DecryptStringFromBytes(Convert.FromBase64String(text));
        }
    }
}
