// Stand-in for the DiscUtils VHDX disk format, which no served package holds. PFImageAccessor only
// registers its assembly with DiscUtils; this assembly adds no disk factory, so a VHDX image
// (*.pfimage) cannot be opened with it: VirtualDisk.OpenDisk finds no format for it.
namespace DiscUtils.Vhdx
{
    public class Disk
    {
    }
}
