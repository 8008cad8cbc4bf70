/*
 * Describes one enum value through the value itself, its description text and its enum type.
 */
using System;

namespace VisuNetCC4.Shared.Localization
{
    public interface IEnumDescriptor
    {
        object Value { get; }
        string Description { get; }
        Type EnumType { get; }
    }
}
