/*
 * Holds the key-value fields of an image info file, which ImageCompatibilityService reads, writes
 * and compares for compatibility and serial checks.
 */
using System.Collections.Generic;

namespace LanroLin.FactoryReset.Shared.Models
{
    public class ImageInfoFileModel
    {
        public ImageType ImageType { get; set; }
        public string Description { get; set; }
        public string Version { get; set; }
        public List<string> CompatibleVersions { get; set; }
        public string Serial { get; set; }
        public string Touch { get; set; }
    }
}
