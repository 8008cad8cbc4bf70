using System;

namespace VisuNetCC4.Shared.Localization
{
    /// <summary>
    /// Names the resource key that holds the display text of an enum member.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class LocalizeAttribute : Attribute
    {
        public LocalizeAttribute(string key)
        {
            Key = key;
        }

        public string Key { get; }
    }
}
