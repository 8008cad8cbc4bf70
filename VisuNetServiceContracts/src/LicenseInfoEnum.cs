using System;
using System.Security.Cryptography;
using System.Runtime.Serialization;

namespace VisuNetServiceContracts
{
    /// <summary>
    /// A license is one byte of error code and one byte of feature bits. ErrorMask selects the low
    /// byte; the high byte ORs the masks. Basic 2304 is 0x900, BasicMask plus DesktopSharingMask.
    /// </summary>
    [DataContract(Namespace = "http://schemas.datacontract.org/2004/07/VisuNetCC4.Shared.DataTypes")]
    [Flags]
            public enum LicenseInfoEnum : uint
            {

                /// <summary>
                /// The error codes all have BasicMask set, e.g. Invalid 257 is 0x101, so test
                /// ErrorMask, not BasicMask, to detect an error.
                /// </summary>
                [EnumMember]Invalid = 257,
                [EnumMember]WrongGeneratorVersion = 258,
                [EnumMember]WrongLicenseNumber = 259,
                [EnumMember]WrongShellVersion = 260,
                [EnumMember]Duplicated = 261,
                /// <summary>
                /// The name the licence display uses when it got no result; the same as Invalid.
                /// </summary>
                InvalidInconsistent = Invalid,
                /// <summary>
                /// No licence key at all: no error code and no feature bit.
                /// </summary>
                NoLicense = 0,

                [EnumMember]Basic = 2304,
                [EnumMember]Professional = 2816,
                /// <summary>
                /// ProDemo 35584 is Professional 2816 plus DemoMask 32768.
                /// </summary>
                [EnumMember]ProDemo = 35584,
                [EnumMember]CC = 3328,
                [EnumMember]CCDemo = 36096,
                [EnumMember]DRDC = 6400,
                [EnumMember]DRDCDemo = 39168,
                /// <summary>
                /// Development 65280 is 0xFF00, so every feature bit and the demo bit are set.
                /// </summary>
                [EnumMember]Development = 65280,

                [EnumMember]ErrorMask = 0b0000000011111111,
                [EnumMember]BasicMask = 0b0000000100000000,
                [EnumMember]ProMask = 0b0000001000000000,
                [EnumMember]CCMask = 0b0000010000000000,
                [EnumMember]DesktopSharingMask = 0b0000100000000000,
                [EnumMember]DemoMask = 0b1000000000000000,
                [EnumMember]DRDCMask = 0b0001000000000000,
                /// <summary>
                /// The Control Center licence bit, as the licence checks name it; the same as CCMask.
                /// </summary>
                ControlCenterRM = CCMask,

                /// <summary>
                /// The names the licence dialogs and the clone wizard use for the values above.
                /// Ok is no error code; NoLic clears the error byte, leaving the licence bits.
                /// </summary>
                Ok = NoLicense,
                Error = ErrorMask,
                NoLic = ErrorMask,
                SupportsPro = ProMask,
                VisuNeth = BasicMask,
                VisuNetc = CCMask,

                /// <summary>
                /// Licence bits and error codes the callers use that the values above lack.
                /// </summary>
                [EnumMember]Encoder = 0b0010000000000000,
                [EnumMember]DevelopmentStation = 0b0100000000000000,
                [EnumMember]NameExists = 262,
                [EnumMember]NameInvalid = 263
            }
}
