using VisuNetCC4.Shared.Interfaces;

namespace VisuNetCC4.Shared.Services
{
    /// <summary>
    /// The settings a firmware update package is unpacked with: the log, the packer program and
    /// the folder for temporary files, which the program's subclass sets.
    /// </summary>
    public abstract class FirmwareUpdateInfoServiceBase
    {
        protected FirmwareUpdateInfoServiceBase()
        {
            SetParameter();
        }

        public ILogService Log { get; protected set; }

        public string PackerPath { get; protected set; }

        public string TmpPath { get; protected set; }

        protected abstract void SetParameter();
    }
}
