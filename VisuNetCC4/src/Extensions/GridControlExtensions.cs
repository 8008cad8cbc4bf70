using System.IO;
using DevExpress.Xpf.Grid;
using Microsoft.Win32;
using VisuNetCC4.Infrastructure;

namespace VisuNetCC4.Extensions
{
    /// <summary>
    /// Provides an extension methods for the GridControl
    /// </summary>
    public static class GridControlExtensions
    {
        /// <summary>
        /// Saves the current layout of the GridControl into the registry.
        /// </summary>
        /// <param name="grid">The GridControl</param>
        /// <param name="registryPath">The registry path to the registry KEY/FOLDER</param>
        /// <param name="registryValue">The registry value name to write to</param>
        public static void SaveLayoutToRegistry(this GridControl grid, string registryPath, string registryValue)
        {
            //
            // Generate data from control which is to be stored in the registry
            //
            byte[] saveValue;
            using (MemoryStream stream = new MemoryStream())
            {
                // The layout is serialized into memory first so the registry receives one binary
                // value.
                grid.SaveLayoutToStream(stream);
                saveValue = stream.ToArray();
            }

            //
            // Store data as Byte[] to registry
            //
            Registry.SetValue(registryPath, registryValue, saveValue);
        }


        /// <summary>
        /// Restores the layout of the GridControl from the registry.
        /// </summary>
        /// <param name="grid">The GridControl</param>
        /// <param name="registryPath">The registry path to the registry KEY/FOLDER</param>
        /// <param name="registryValue">The registry value to be read from</param>
        public static void RestoreLayoutFromRegistry(this GridControl grid, string registryPath, string registryValue)
        {
            //
            // Try to restore the layout from registry
            //
            byte[] restoreValue = (byte[])Registry.GetValue(registryPath, registryValue, null);
            // GetValue returns null when the key or value is absent, and the current layout is
            // kept. A value of another type makes the cast throw.
            if (restoreValue == null)
                return;

            using (MemoryStream stream = new MemoryStream(restoreValue))
            {
                // A stored layout that fails to restore is logged and ignored, so a stale layout
                // never blocks startup.
                try
                {
                    grid.RestoreLayoutFromStream(stream);
                }
                catch (System.Exception e)
                {
                    Log.Debug(grid, "Cannot restore layout from " + registryPath + "\\" + registryValue, e);
                }
            }
        }


    }
}
