using System;

namespace VisuNetCC4.Shared.Localization.EnumLocalizerConfig
{
    /// <summary>
    /// Names the EnumLocalizerTypeConverterBase subclass that localizes an enum.
    /// </summary>
    [AttributeUsage(AttributeTargets.Enum)]
    public class EnumLocalizerConfigAttribute : Attribute
    {
        public EnumLocalizerConfigAttribute(Type converterType)
        {
            ConverterType = converterType;
        }

        public Type ConverterType { get; }
    }
}
