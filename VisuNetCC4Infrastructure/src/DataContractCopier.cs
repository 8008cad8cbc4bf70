using System.IO;
using System.Runtime.Serialization;

namespace VisuNetCC4.Infrastructure
{
    public static class DataContractCopier
    {
        /// <summary>
        /// Copies an object through a DataContractSerializer round trip.
        /// </summary>
        public static T GetDeepCopy<T>(T source)
        {
            using (var stream = new MemoryStream())
            {
                var serializer = new DataContractSerializer(typeof(T));
                serializer.WriteObject(stream, source);
                stream.Position = 0;
                return (T)serializer.ReadObject(stream);
            }
        }
    }
}
