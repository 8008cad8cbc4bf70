/*
 * Reads one file as text from inside a disk image using DiscUtils. It opens the image read-only,
 * walks every logical volume and every file system detected on it, and returns the ASCII content
 * of the file at the given path, or an empty string if no file system contains it.
 */
using System.IO;
using System.Text;
using DiscUtils;
using DiscUtils.Lvm;
using DiscUtils.Ntfs;
using DiscUtils.Setup;
using DiscUtils.Streams;
using DiscUtils.Vhdx;

namespace LanroLin.FactoryReset.Shared.Services
{
    public class PFImageAccessor
    {
        public static string GetFileFromPFImage(string imagePath, string filePath)
        {
            // Registering these assemblies lets DiscUtils find the disk, volume and file system
            // implementations at runtime.
            SetupHelper.RegisterAssembly(typeof(NtfsFileSystem).Assembly);
            SetupHelper.RegisterAssembly(typeof(LogicalVolumeManager).Assembly);
            SetupHelper.RegisterAssembly(typeof(VirtualDiskManager).Assembly);
            SetupHelper.RegisterAssembly(typeof(Disk).Assembly);
            string result = string.Empty;

            using (var disk = VirtualDisk.OpenDisk(imagePath, FileAccess.Read))
            {
                var volMgr = new VolumeManager(disk);

                foreach (var vol in volMgr.GetLogicalVolumes())
                {
                    foreach (var fileSystemInfo in FileSystemManager.DetectFileSystems(vol))
                    {
                        using (var fileSystem = fileSystemInfo.Open(vol))
                        {
                            // The search does not stop on a hit, so if several file systems
                            // contain the path, the one read last wins.
                            if (fileSystem.Exists(filePath))
                            {
                                using (SparseStream fileStream = fileSystem.OpenFile(
                                    filePath, FileMode.Open))
                                {
                                    byte[] content = new byte[fileStream.Length];
                                    fileStream.Read(content, 0, (int)fileStream.Length);
                                    // ASCII decoding turns bytes above 0x7F into '?'.
                                    result = Encoding.ASCII.GetString(content);
                                }
                            }
                        }
                    }
                }
            }

            return result;
        }
    }
}
