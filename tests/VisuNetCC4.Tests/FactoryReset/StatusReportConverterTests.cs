/*
 * Specifies the semicolon-separated status report format and its limits. StringToStatusReport
 * splits a line into six fields in the order type, percent, step, current step, total steps and
 * message, and StatusReportToString writes them back in the same order. An unknown type or step
 * becomes Unknown. A bad count, a wrong number of fields or a length out of range each throws its
 * own exception.
 */
using LanroLin.FactoryReset.Shared.Converter;
using LanroLin.FactoryReset.Shared.Exceptions;
using LanroLin.FactoryReset.Shared.Models;
using LanroLin.FactoryReset.Shared.Models.AutoRunScript;
using Xunit;

namespace VisuNetCC4.Tests.FactoryReset
{
    public class StatusReportConverterTests
    {
        [Fact]
        public void DeviceReportIsReadIntoItsFields()
        {
            // Type 1 reads as ApplyImage, and step 3 reads as the ApplyImage step.
            var report = StatusReportConverter.StringToStatusReport("1;40;3;2;5;Copying");

            Assert.Equal(AutoRunType.ApplyImage, report.AutoRunType);
            Assert.Equal(40, report.Percent);
            // Steps are compared with Assert.Same, so each step number maps to one shared
            // StatusReportStep instance.
            Assert.Same(StatusReportStep.ApplyImage, report.Step);
            Assert.Equal(2, report.CurrentStep);
            Assert.Equal(5, report.TotalSteps);
            Assert.Equal("Copying", report.Message);
        }

        [Fact]
        public void WrittenReportUsesTheWireFormatAndReadsBack()
        {
            var report = new StatusReport
            {
                AutoRunType = AutoRunType.CaptureCloneImage,
                Percent = 100,
                Step = StatusReportStep.Reboot,
                CurrentStep = 5,
                TotalSteps = 5,
                Message = "done"
            };

            var text = StatusReportConverter.StatusReportToString(report);
            var back = StatusReportConverter.StringToStatusReport(text);

            // CaptureCloneImage is written as 3 and Reboot as 6, with no trailing separator.
            Assert.Equal("3;100;6;5;5;done", text);
            Assert.Equal(AutoRunType.CaptureCloneImage, back.AutoRunType);
            Assert.Same(StatusReportStep.Reboot, back.Step);
        }

        [Fact]
        public void UnreadableTypeOrStepBecomesUnknown()
        {
            // A type of x and a step of 99 do not throw: both map to Unknown, and an empty last
            // field gives an empty message.
            var unknownTypeAndStep = StatusReportConverter.StringToStatusReport("x;40;99;2;5;");
            // Type 2 reads as CaptureBackupImage, and a step that is not a number leaves the other
            // fields unaffected.
            var textStep = StatusReportConverter.StringToStatusReport("2;40;x;2;5;m");

            Assert.Equal(AutoRunType.Unknown, unknownTypeAndStep.AutoRunType);
            Assert.Same(StatusReportStep.Unknown, unknownTypeAndStep.Step);
            Assert.Equal(string.Empty, unknownTypeAndStep.Message);
            Assert.Equal(AutoRunType.CaptureBackupImage, textStep.AutoRunType);
            Assert.Same(StatusReportStep.Unknown, textStep.Step);
        }

        [Fact]
        public void MalformedReportsAreRejected()
        {
            // The whole line may be 10240 characters long, so the 11-character prefix leaves 10229
            // for the message, and one more character is too long.
            var longest = "1;40;3;2;5;" + new string('m', 10240 - 11);

            Assert.Equal(10240 - 11, StatusReportConverter.StringToStatusReport(longest).Message.Length);
            Assert.Throws<StatusReportConverterMessageTooLongException>(() => StatusReportConverter.StringToStatusReport(longest + "m"));
            // A lone space is rejected as too short, not as having too few fields.
            Assert.Throws<StatusReportConverterMessageTooShortException>(() => StatusReportConverter.StringToStatusReport(" "));
            // A seventh field is refused, so a message cannot itself contain a semicolon.
            Assert.Throws<StatusReportConverterElementException>(() => StatusReportConverter.StringToStatusReport("1;40;3;2;5;a;b"));
            // Percent, current step and total steps must be numbers, unlike type and step, which
            // fall back to Unknown.
            Assert.Throws<StatusReportConverterParseException>(() => StatusReportConverter.StringToStatusReport("1;x;3;2;5;m"));
            Assert.Throws<StatusReportConverterParseException>(() => StatusReportConverter.StringToStatusReport("1;40;3;x;5;m"));
            Assert.Throws<StatusReportConverterParseException>(() => StatusReportConverter.StringToStatusReport("1;40;3;2;x;m"));
        }
    }
}
