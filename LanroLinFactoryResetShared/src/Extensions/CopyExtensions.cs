/*
 * Adds a deep copy for any object by writing it with DataContractSerializer to a memory stream and
 * reading a new instance back.
 */
using System.IO;
using System.Runtime.Serialization;

namespace LanroLin.FactoryReset.Shared.Extensions
{
    public static class CopyExtensions
    {
        public static T GetDeepCopy<T>(this T source)
        {
            using (MemoryStream stream = new MemoryStream())
            {
                DataContractSerializer formatter = new DataContractSerializer(typeof(T));
                formatter.WriteObject(stream, source);
                // Rewind so ReadObject starts at the written data instead of at the end of the
                // stream.
                stream.Position = 0;
                return (T)formatter.ReadObject(stream);
            }
        }
    }
}
