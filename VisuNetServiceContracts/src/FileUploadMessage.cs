/*
 * WCF message contract for a streamed upload. The file name, credentials, target and append flag
 * travel as SOAP headers, and the stream is the only body member.
 */
using System.IO;
using System.ServiceModel;

namespace VisuNetServiceContracts
{
    [MessageContract]
    public class FileUploadMessage
    {
        /// <summary>
        /// MustUnderstand makes a receiver that doesn't process this header fault. Only Append is
        /// optional.
        /// </summary>
        [MessageHeader(MustUnderstand = true)]
        public string Filename { get; set; }

        [MessageHeader(MustUnderstand = true)]
        public string User { get; set; }

        [MessageHeader(MustUnderstand = true)]
        public string PasswordHash { get; set; }

        /// <summary>
        /// An int code, not a file system path.
        /// </summary>
        [MessageHeader(MustUnderstand = true)]
        public int Path { get; set; }

        [MessageHeader(MustUnderstand = false)]
        public bool Append { get; set; }

        [MessageBodyMember(Order = 1)]
        public Stream DataStream { get; set; }
    }
}
