/*
 * Describes a progress report and its step. StatusReport carries the run type, percent, step
 * counters and a message. StatusReportStep is a closed set of named values built through a private
 * constructor, so only the static instances exist, and a step can be compared by reference or
 * looked up by number.
 */
using System.Collections.Generic;
using System.Linq;
using LanroLin.FactoryReset.Shared.Models.AutoRunScript;

namespace LanroLin.FactoryReset.Shared.Models
{
    public class StatusReport
    {
        public AutoRunType AutoRunType { get; set; }
        public int Percent { get; set; }
        public StatusReportStep Step { get; set; }
        public int CurrentStep { get; set; }
        public int TotalSteps { get; set; }
        public string Message { get; set; }
    }

    public class StatusReportStep
    {
        public int Value { get; }
        public string Name { get; }

        private StatusReportStep(int value, string name)
        {
            Value = value;
            Name = name;
        }

        public static IEnumerable<StatusReportStep> List()
        {
            // Lists every step once; FromValue searches only this array, so a new step must be
            // added here as well.
            return new[] { Unknown, SetNetworkConfiguration, MapNetworkShare, ApplyImage, CaptureBackupImage, CaptureCloneImage, Reboot, Failed };
        }

        public static StatusReportStep Unknown { get; } = new StatusReportStep(0, "Unknown");

        public static StatusReportStep SetNetworkConfiguration { get; } = new StatusReportStep(1, "SetNetworkConfiguration");

        public static StatusReportStep MapNetworkShare { get; } = new StatusReportStep(2, "MapNetworkShare");
        
        public static StatusReportStep ApplyImage { get; } = new StatusReportStep(3, "ApplyImage");

        public static StatusReportStep CaptureBackupImage { get; } = new StatusReportStep(4, "CaptureBackupImage");

        public static StatusReportStep CaptureCloneImage { get; } = new StatusReportStep(5, "CaptureCloneImage");

        public static StatusReportStep Reboot { get; } = new StatusReportStep(6, "Reboot");

        public static StatusReportStep Failed { get; } = new StatusReportStep(7, "Failed");

        public static StatusReportStep FromValue(int value)
        {
            // SingleOrDefault would throw if two steps shared a value; the values 0 to 7 are
            // distinct. Example: FromValue(3) gives ApplyImage, while FromValue(42) finds nothing
            // and falls back to Unknown.
            var step = List().SingleOrDefault(r => r.Value == value);
            if (step == null)
            {
                // Returning unknown if no step was found
                step = Unknown;
            }
            return step;
        }
    }
}
