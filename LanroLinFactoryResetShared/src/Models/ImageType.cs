/*
 * Image kinds; Unknown comes first, so it is the enum's default value.
 */
namespace LanroLin.FactoryReset.Shared.Models
{
    public enum ImageType
    {
        Unknown,
        PFOfficial,
        Backup,
        Clone
    }
}
