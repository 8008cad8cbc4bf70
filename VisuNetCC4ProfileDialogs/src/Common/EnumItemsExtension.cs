using System;
using System.ComponentModel;
using System.Linq;
using System.Windows.Markup;
using VisuNetCC4.Shared.Localization.EnumLocalizerConfig;

namespace VisuNetCC4.ProfileDialogs.Common
{
    /// <summary>
    /// The members of an enum as combo box items, each with the text of the enum's converter: the
    /// one its EnumLocalizerConfig names, otherwise its TypeConverter. The combo box binds the
    /// member through SelectedValuePath="Value".
    /// </summary>
    public class EnumItemsExtension : MarkupExtension
    {
        public EnumItemsExtension(Type enumType)
        {
            EnumType = enumType;
        }

        public Type EnumType { get; set; }

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            var config = (EnumLocalizerConfigAttribute)Attribute.GetCustomAttribute(EnumType, typeof(EnumLocalizerConfigAttribute));
            var converter = config != null ? (TypeConverter)Activator.CreateInstance(config.ConverterType) : TypeDescriptor.GetConverter(EnumType);

            return Enum.GetValues(EnumType).Cast<object>()
                .Select(value => new EnumItem(value, converter.ConvertToString(value)))
                .ToList();
        }
    }

    /// <summary>
    /// A combo box item: the enum member and its text, which is also what the item shows.
    /// </summary>
    public class EnumItem
    {
        public EnumItem(object value, string text)
        {
            Value = value;
            Text = text;
        }

        public object Value { get; }

        public string Text { get; }

        public override string ToString() => Text;
    }
}
