/*
 * Converts an auto-run script to a requested format version by running single-step version
 * converters in sequence. ConvertToVersion rejects a null script or a missing or unparseable
 * version. It then takes a GetDeepCopy of the script and returns that copy, unchanged when the
 * versions match, otherwise downgraded or upgraded depending on how the script's own Version
 * compares with the target. The step converters live in one list built by the constructor. The two
 * selection helpers sort and filter that list, and the apply loops pass the working object by ref
 * from one step to the next.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LanroLin.FactoryReset.Shared.Exceptions;
using LanroLin.FactoryReset.Shared.Extensions;
using LanroLin.FactoryReset.Shared.Services;

namespace LanroLin.FactoryReset.Shared.Converter.AutoRunScript
{
    using LanroLin.FactoryReset.Shared.Models.AutoRunScript;

    public class AutoRunScriptConverter : IAutoRunScriptConverter
    {
        /// <summary>
        /// Single-step converters, each bridging one ConvertsFromVersion and ConvertsToVersion
        /// pair; supporting a new format version means adding a step here.
        /// </summary>
        private readonly List<IConverterForAutoRunScriptVersion> autoRunScriptVersionConverters;

        public AutoRunScriptConverter()
        {
            // Insertion order here has no effect, because both selection helpers sort the list
            // before filtering it.
            autoRunScriptVersionConverters = new List<IConverterForAutoRunScriptVersion>
            {
                new ConverterForAutoRunScriptVersion100To110()
            };
        }

        public AutoRunScript ConvertToVersion(string targetVersionString, AutoRunScript autoRunScript)
        {
            if (string.IsNullOrEmpty(targetVersionString))
            {
                throw new AutoRunScriptConverterInvalidVersionException("The Target version is null or empty.");
            }

            if (autoRunScript == null)
            {
                throw new AutoRunScriptConverterNullException("The Auto Run Script is null.");
            }

            // Version.TryParse needs two to four numeric parts, so "1.1" and "1.1.0" parse but "1"
            // or "v1.1" do not.
            if (!Version.TryParse(targetVersionString, out Version targetVersion))
            {
                throw new AutoRunScriptConverterInvalidVersionException("Could not parse Target Version.");
            }

            if (!Version.TryParse(autoRunScript?.Version, out Version startVersion))
            {
                throw new AutoRunScriptConverterInvalidVersionException("Could not parse Start Version.");
            }

            var autoRunScriptCopy = autoRunScript.GetDeepCopy();

            // Comparisons use System.Version, where an omitted part ranks below zero: a target of
            // "1.1" is lower than a script at "1.1.0", so that case takes the downgrade path, no
            // step qualifies, and the copy comes back unchanged.
            if (startVersion == targetVersion)
            {
                return autoRunScriptCopy;
            }

            if (startVersion > targetVersion)
            {
                return DowngradeToVersion(startVersion, targetVersion, autoRunScriptCopy);
            }

            if (targetVersion > startVersion)
            {
                return UpgradeToVersion(startVersion, targetVersion, autoRunScriptCopy);
            }

            return autoRunScriptCopy;
        }

        /// <summary>
        /// Runs the selected steps in order; because Downgrade takes the script by ref, a step may
        /// swap in a new object, and the next step and the return value then see that one.
        /// </summary>
        private AutoRunScript DowngradeToVersion(Version startVersion, Version targetVersion, AutoRunScript autoRunScript)
        {
            var converters = GetDowngradeConverters(startVersion, targetVersion);
            foreach (var converter in converters)
            {
                converter.Downgrade(ref autoRunScript);
            }

            return autoRunScript;
        }

        private AutoRunScript UpgradeToVersion(Version startVersion, Version targetVersion, AutoRunScript autoRunScript)
        {
            var converters = GetUpgradeConverters(startVersion, targetVersion);
            foreach (var converter in converters)
            {
                converter.Upgrade(ref autoRunScript);
            }

            return autoRunScript;
        }

        /// <summary>
        /// Picks downgrade steps lying wholly between the end and start versions, highest first.
        /// From 1.1.0 to 1.0.0 the 1.0.0–1.1.0 step qualifies (1.1.0 &lt;= 1.1.0 and 1.0.0 &gt;=
        /// 1.0.0). A target that no step lands on exactly is not reached: from 1.1.0 to 0.9.0 the
        /// same step runs and the script ends labelled 1.0.0.
        /// </summary>
        private IList<IConverterForAutoRunScriptVersion> GetDowngradeConverters(Version beginningVersion, Version endVersion)
        {
            var orderedConverters = autoRunScriptVersionConverters.OrderByDescending(converter => converter.ConvertsToVersion).ToList();
            var converters = new List<IConverterForAutoRunScriptVersion>();

            foreach (var converter in orderedConverters)
            {
                if (converter.ConvertsToVersion <= beginningVersion && converter.ConvertsFromVersion >= endVersion)
                {
                    converters.Add(converter);
                }
            }

            return converters;
        }

        /// <summary>
        /// Picks upgrade steps lying wholly between the start and end versions, lowest
        /// ConvertsFromVersion first. From 1.0.0 to 1.1.0 the single step qualifies; to 1.0.5 none
        /// does, since 1.1.0 &gt; 1.0.5, so the copy comes back still at 1.0.0.
        /// </summary>
        private IList<IConverterForAutoRunScriptVersion> GetUpgradeConverters(Version beginningVersion, Version endVersion)
        {
            var orderedConverters = autoRunScriptVersionConverters.OrderBy(converter => converter.ConvertsFromVersion).ToList();
            var converters = new List<IConverterForAutoRunScriptVersion>();

            foreach (var converter in orderedConverters)
            {
                if (converter.ConvertsFromVersion >= beginningVersion && converter.ConvertsToVersion <= endVersion)
                {
                    converters.Add(converter);
                }
            }

            return converters;
        }
    }
}
