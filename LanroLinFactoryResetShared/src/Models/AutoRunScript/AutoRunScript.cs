/*
 * Holds one auto-run script: its format version, run type, network share and interface settings,
 * image path, Windows password and clone step, with non-null defaults for the reference members.
 */
using System;

namespace LanroLin.FactoryReset.Shared.Models.AutoRunScript
{
    [Serializable]
    public class AutoRunScript : ICloneable
    {
        public string Version { get; set; } = FactoryResetSharedConstants.AUTO_RUN_SCRIPT_VERSION;

        public AutoRunType AutoRunType { get; set; }

        public NetworkShareParameters NetworkShareParameters { get; set; } = new NetworkShareParameters();

        public NetworkInterfaceData[] NetworkInterfaceDatas { get; set; } = new NetworkInterfaceData[0];

        public string ImageFilePath { get; set; } = string.Empty;

        public string WindowsPassword { get; set; } = string.Empty;

        public int CloneStep { get; set; }

        public object Clone()
        {
            // MemberwiseClone is shallow: the clone shares the same NetworkShareParameters object
            // and interface array with the original.
            return this.MemberwiseClone();
        }
    }
}
