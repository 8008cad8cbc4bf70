// Stand-in for the DiscUtils LVM support, which no served package holds. PFImageAccessor only
// registers its assembly with DiscUtils; this assembly adds no volume manager, so LVM volumes
// inside an image are not found.
namespace DiscUtils.Lvm
{
    public class LogicalVolumeManager
    {
    }
}
