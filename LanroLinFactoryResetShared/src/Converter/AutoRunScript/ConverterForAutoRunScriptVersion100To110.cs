/*
 * Moves an auto-run script between the 1.0.0 and 1.1.0 formats by changing the passed object in
 * place. Both directions decrypt the network-share password with one format's scheme and
 * re-encrypt it with the other's. Both also clear WindowsPassword and stamp Version with the
 * destination version written as three parts.
 */
using System;
using System.Linq;
using LanroLin.FactoryReset.Shared.Services;

namespace LanroLin.FactoryReset.Shared.Converter.AutoRunScript
{
    using LanroLin.FactoryReset.Shared.Models.AutoRunScript;

    internal class ConverterForAutoRunScriptVersion100To110 : IConverterForAutoRunScriptVersion
    {
        /// <summary>
        /// Upgrade from 1.0.0 to 1.1.0.
        /// </summary>
        public void Upgrade(ref AutoRunScript autoRunScript)
        {
            // Skipped when the script, its NetworkShareParameters or the password is null or
            // empty, so an unset password stays exactly as it was.
            if (!string.IsNullOrEmpty(autoRunScript?.NetworkShareParameters?.Password))
            {
                var plainText = EncryptionService.Decrypt100(autoRunScript.NetworkShareParameters.Password);
                autoRunScript.NetworkShareParameters.Password = EncryptionService.Encrypt110(plainText);
            }
            // clean out old stuff.
            autoRunScript.WindowsPassword = string.Empty;

            // ToString(3) on 1.1.0 yields "1.1.0"; asking for more parts than the Version defines
            // would throw instead.
            autoRunScript.Version = ConvertsToVersion.ToString(3);
        }

        /// <summary>
        /// Downgrade from 1.1.0 to 1.0.0.
        /// </summary>
        public void Downgrade(ref AutoRunScript autoRunScript)
        {
            if (!string.IsNullOrEmpty(autoRunScript?.NetworkShareParameters?.Password))
            {
                var plainText = EncryptionService.Decrypt110(autoRunScript.NetworkShareParameters.Password);
                autoRunScript.NetworkShareParameters.Password = EncryptionService.Encrypt100(plainText);
            }
            // clean out old stuff.
            autoRunScript.WindowsPassword = string.Empty;

            // Stamps "1.0.0" from ConvertsFromVersion, so the script's label matches the password
            // scheme just applied.
            autoRunScript.Version = ConvertsFromVersion.ToString(3);
        }

        /// <summary>
        /// The Version to convert from
        /// </summary>
        public Version ConvertsFromVersion { get; } = new Version(1,0,0);

        /// <summary>
        /// The Version to convert to.
        /// </summary>
        public Version ConvertsToVersion { get; } = new Version(1,1,0);
    }
}
