using System;

namespace VisuNetCC4.Shared.Localization
{
    /// <summary>
    /// Pairs an enum value with its display text and enum type for UI lists.
    /// </summary>
    public interface IEnumDescriptor
    {
        object Value { get; }

        string Description { get; }

        Type EnumType { get; }

    }
}
