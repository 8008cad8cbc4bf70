/*
 * Turns a profile list into bytes with one shared DataContractSerializer, and back again.
 * DeserializeFromArray is a plain static method, not an extension, and reads only data whose root
 * is such a list.
 */
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;
using VisuNetServiceContracts;

namespace VisuNetCC4.Models.Helpers
{
    /// <summary>
    /// Profiles as the bytes the clipboard carries between devices.
    /// </summary>
    public static class ProfileInformationListExtension
    {
        private static readonly DataContractSerializer Serializer = new DataContractSerializer(typeof(List<ProfileInformation>));

        public static byte[] SerializeToArray(this List<ProfileInformation> profiles)
        {
            using (var stream = new MemoryStream())
            {
                Serializer.WriteObject(stream, profiles);
                // ToArray copies the whole written buffer, whatever the stream position.
                return stream.ToArray();
            }
        }

        public static List<ProfileInformation> DeserializeFromArray(byte[] data)
        {
            using (var stream = new MemoryStream(data))
            {
                return (List<ProfileInformation>)Serializer.ReadObject(stream);
            }
        }
    }
}
