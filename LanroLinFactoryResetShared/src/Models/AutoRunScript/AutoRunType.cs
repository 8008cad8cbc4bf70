/*
 * Auto-run job kinds; StatusReportConverter writes them as ints, so reordering members changes the
 * wire values.
 */
namespace LanroLin.FactoryReset.Shared.Models.AutoRunScript
{
    public enum AutoRunType
    {
        Unknown,
        ApplyImage,
        CaptureBackupImage,
        CaptureCloneImage
    }
}
