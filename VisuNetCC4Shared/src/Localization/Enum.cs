using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace VisuNetCC4.Shared.Localization
{
    /// <summary>
    /// Erstellt Descriptor-Objekte für alle Enum-Werte
    /// </summary>
    /// <typeparam name="T">Typ der zu übersetzenden Enums</typeparam>
    public static class Enum<T> where T : struct, IConvertible
    {
        /// <summary>
        /// Erstellt für alle Einträge im Enum Descriptor Objekte als Übersetzungsvorlagen
        /// </summary>
        public static IEnumerable<T1> CreateViewModelEnumList<T1>()
            where  T1 : EnumDescriptor<T>
        {
            // For a non-enum T, GetValues throws here at call time, before the check in the other
            // overload.
            return CreateViewModelEnumList<T1>(Enum.GetValues(typeof(T)).Cast<T>());
        }

        /// <summary>
        /// Erstellt für die Items im angegebenen Enumerable Deskriptor Objekte als Übersetzungsvorlagen
        /// </summary>
        public static IEnumerable<T1> CreateViewModelEnumList<T1>(IEnumerable<T> items)
            where T1 : EnumDescriptor<T>
        {
            // This is an iterator, so the check runs only when enumeration starts, not when the
            // method is called. The constraint on T still allows non-enum structs such as int.
            if (!typeof(T).IsEnum)
            {
                throw new ArgumentException("T must be an enumerated type");
            }
            
            foreach (var item in items)
            {
                // T1 needs a public constructor taking one T argument. Otherwise CreateInstance
                // throws at this point for each item.
                yield return (T1)Activator.CreateInstance(typeof(T1), item);
            }
        }
    }

    /// <summary>
    /// Objektdescriptor für einen Wert eines Enumtyps T
    /// </summary>
    /// <typeparam name="T">Der umschlossene Enum</typeparam>
    public class EnumDescriptor<T> : IEnumDescriptor
    {
        /// <summary>
        /// Der Resourcemanager
        /// </summary>
        protected readonly System.Resources.ResourceManager ResourceManager;

        /// <summary>
        /// Der vom Descriptor umschlossene Enumeratorwert
        /// </summary>
        public T Value { get; private set; }

        /// <summary>
        /// Liefert den in Value gespeicherten Enumerationswert
        /// </summary>
        object IEnumDescriptor.Value
        {
            get { return Value; }
        }

        /// <summary>
        /// Liefert einen Beschreibungstext für den Enumerator des Objekt dieses Descriptors.
        /// Dieser Beschreibungstext wird dann direkt im Programm internationalisiert verwendet
        /// </summary>
        public string Description
        {
            get
            {
                // Only the short type name is used, so enums with the same name share keys, e.g.
                // Color.Red gives "Color_Red". A value with no named member gets a key ending in
                // "_".
                return EnumType.Name + "_" + Enum.GetName(EnumType,Value);
            }
        }

        /// <summary>
        /// Liefert den Typ des enthaltenen Enums
        /// </summary>
        public Type EnumType
        {
            get { return typeof (T); }
        }

        /// <summary>
        /// Erstellt einen neuen EnumDeskriptor für ein Enumeratorobjekt
        /// </summary>
        /// <param name="elem">Das Enumeratorobjekt</param>
        public EnumDescriptor(T elem)
        {
            Value = elem;
        }
    }
}
