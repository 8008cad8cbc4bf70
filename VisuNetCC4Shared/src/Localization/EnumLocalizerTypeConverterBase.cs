/*
 * Both directions of conversion go through GetText, so a text is read back by comparing it with
 * each member's text in the same culture. Any other conversion falls to EnumConverter.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Resources;

namespace VisuNetCC4.Shared.Localization
{
    /// <summary>
    /// Shows an enum value as the resource text under the key "Prefix_Member", and reads such a
    /// text back. A member without a text is shown by its name.
    /// </summary>
    public abstract class EnumLocalizerTypeConverterBase<TEnum> : EnumConverter where TEnum : struct
    {
        protected EnumLocalizerTypeConverterBase() : base(typeof(TEnum))
        {
        }

        protected abstract ResourceManager ResourceManager { get; }

        /// <summary>
        /// For a TEnum named Mode with a member Fast, the key is Mode_Fast unless a subclass
        /// overrides this.
        /// </summary>
        protected virtual string Prefix => typeof(TEnum).Name;

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType == typeof(string) && value is TEnum)
            {
                return GetText((TEnum)value, culture);
            }

            return base.ConvertTo(context, culture, value, destinationType);
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            if (value is string text)
            {
                foreach (TEnum member in Enum.GetValues(typeof(TEnum)).Cast<TEnum>())
                {
                    // The first match in GetValues order wins, so members that share one text all
                    // read back as that member.
                    if (GetText(member, culture) == text)
                    {
                        return member;
                    }
                }
            }

            // Text that matches no member's text goes to EnumConverter, which parses member names.
            return base.ConvertFrom(context, culture, value);
        }

        private string GetText(TEnum value, CultureInfo culture)
        {
            // A value with no named member, such as a cast number, falls back to that number as
            // its text.
            var name = Enum.GetName(typeof(TEnum), value) ?? value.ToString();
            return ResourceManager.GetString(Prefix + "_" + name, culture) ?? name;
        }
    }
}
