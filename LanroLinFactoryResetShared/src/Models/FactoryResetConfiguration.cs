/*
 * Holds the factory reset configuration: network interface data, the salt and encrypted password,
 * and network share parameters. NetworkInterfaceDatas has no default and starts as null.
 */
using System;

namespace LanroLin.FactoryReset.Shared.Models
{
    [Serializable]
    public class FactoryResetConfiguration : ICloneable
    {
        public NetworkInterfaceData[] NetworkInterfaceDatas { get; set; }

        /// <summary>
        /// Salt to encrypt FactoryResetPassword.
        /// </summary>
        public string FactoryResetSalt { get; set; } = "FACTORY_RESET_SALT_PLACEHOLDER";

        /// <summary>
        /// Encrypted password.
        /// </summary>
        public string FactoryResetPassword { get; set; } = "FACTORY_RESET_PASSWORD_PLACEHOLDER";

        public NetworkShareParameters NetworkShareParameters { get; set; } = new NetworkShareParameters();

        public object Clone()
        {
            // Shallow copy; the clone shares the array and the NetworkShareParameters instance
            // with the original.
            return this.MemberwiseClone();
        }
    }
}
