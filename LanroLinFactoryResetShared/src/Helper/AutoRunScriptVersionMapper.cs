/*
 * Maps a factory reset version or a shell version to the auto-run script format version, parsing
 * strings first and throwing for versions that are too old. Both mappings return 1.0.0 for the
 * oldest supported release and 1.1.0 for anything newer.
 */
using LanroLin.FactoryReset.Shared.Exceptions;
using System;
using System.Net.NetworkInformation;

namespace LanroLin.FactoryReset.Shared.Helper
{
    public class AutoRunScriptVersionMapper
    {
        public static Version FromFactoryResetVersionToAutoRunScriptVersion(string factoryResetVersion)
        {
            Version parsedFactoryResetVersion;
            // TryParse returns false on null, empty or malformed text, so all of these raise the
            // parse exception, e.g. "6.x".
            if (!Version.TryParse(factoryResetVersion, out parsedFactoryResetVersion))
            {
                throw new AutoRunScriptVersionMapperParseVersionException("Could not parse Factory Reset Version.");
            }
    
            return FromFactoryResetVersionToAutoRunScriptVersion(parsedFactoryResetVersion);
        }

        public static Version FromFactoryResetVersionToAutoRunScriptVersion(Version factoryResetVersion)
        {
            if (factoryResetVersion < new Version(6, 0, 0, 0))
            {
                throw new AutoRunScriptVersionMapperNotCompatibleException("Factory Reset is not compatible. Version " + factoryResetVersion.ToString());
            }

            if (factoryResetVersion <= new Version(6, 0, 0, 218))
            {
                return new Version(1, 0, 0);
            }

            if (factoryResetVersion > new Version(6, 0, 0, 218))
            {
                return new Version(1, 1, 0);
            }

            throw new AutoRunScriptVersionMapperException("Could not find valid version.");
        }

        public static Version FromShellVersionToAutoRunScriptVersion(string shellVersion)
        {
            Version parsedShellVersion;
            if (!Version.TryParse(shellVersion, out parsedShellVersion))
            {
                throw new AutoRunScriptVersionMapperParseVersionException("Could not parse Shell Version.");
            }

            return FromShellVersionToAutoRunScriptVersion(parsedShellVersion);
        }

        public static Version FromShellVersionToAutoRunScriptVersion(Version shellVersion)
        {
            if (shellVersion < new Version(5, 3, 0, 928))
            {
                throw new AutoRunScriptVersionMapperNotCompatibleException("RM Shell is not compatible. Version " + shellVersion.ToString());
            }

            if (shellVersion == new Version(5, 3, 0, 928))
            {
                return new Version(1, 0, 0);
            }

            if (shellVersion > new Version(5, 3, 0, 928))
            {
                return new Version(1, 1, 0);
            }

            throw new AutoRunScriptVersionMapperException("Could not find valid version.");
        }
    }
}
