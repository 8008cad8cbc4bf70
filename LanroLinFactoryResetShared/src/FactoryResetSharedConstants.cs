/*
 * Shared names and limits for the factory reset services: volume labels for finding drives, the
 * auto-run script's file name and version, image drive letters, a status port and an input length
 * cap.
 */
namespace LanroLin.FactoryReset.Shared
{
    public class FactoryResetSharedConstants
    {
        public static readonly string RECOVERY_VOLUME_LABEL = "recovery";
        public static readonly string WINDOWS_VOLUME_LABEL = "windows";
        public static readonly string AUTO_RUN_SCRIPT_FILENAME = "autorunscript.xml";
        public static readonly string AUTO_RUN_SCRIPT_FOLDER = "";
        /// <summary>
        /// This is the upper bound for accepted scripts: a script at 1.2.0 is rejected on load, and
        /// one at 1.0.0 passes.
        /// </summary>
        public static readonly string AUTO_RUN_SCRIPT_VERSION = "1.1.0";
        public static readonly string IMAGE_INFO_VOLUME_NAME = "ImageInfo";
        public static readonly string IMAGE_VOLUME_NAME = "Image";
        public static readonly string IMAGE_DRIVE_LETTER = "I:";
        public static readonly string IMAGE_INFO_DRIVE_LETTER = "J:";
        public static readonly int STATUS_REPORT_HOST_PORT = 23314;
        public static readonly int INPUT_MAX_LENGTH = 512;
    }
}
