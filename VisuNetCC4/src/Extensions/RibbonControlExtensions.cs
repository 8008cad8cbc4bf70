using System.IO;
using DevExpress.Xpf.Ribbon;
using Microsoft.Win32;
using VisuNetCC4.Infrastructure;

namespace VisuNetCC4.Extensions
{
    /// <summary>
    /// Provides an extension methods for the RibbonControl
    /// </summary>
    public static class RibbonControlExtensions
    {

        /// <summary>
        /// Saves the current layout of the RibbonControl into the registry.
        /// </summary>
        /// <param name="control">The RibbonControl</param>
        /// <param name="registryPath">The registry path to the registry KEY/FOLDER</param>
        /// <param name="registryValue">The registry value name to write to</param>
        public static void SaveLayoutToRegistry(this RibbonControl control, string registryPath, string registryValue )
        {
            //
            // Generate data from control which is to be stored in the registry
            //
            byte[] saveValue;
            using (MemoryStream stream = new MemoryStream())
            {
                // The ribbon layout is written to memory first and stored as a single binary
                // registry value.
                control.SaveLayout(stream);
                saveValue = stream.ToArray();
            }

            //
            // Store data as Byte[] to registry
            //
            Registry.SetValue(registryPath, registryValue, saveValue);
        }


        /// <summary>
        /// Restores the layout of the RibbonControl from the registry.
        /// </summary>
        /// <param name="control">The RibbonControl</param>
        /// <param name="registryPath">The registry path to the registry KEY/FOLDER</param>
        /// <param name="registryValue">The registry value to be read from</param>
        public static void RestoreLayoutFromRegistry(this RibbonControl control, string registryPath, string registryValue)
        {
            //
            // Try to restore the ribbon layout from registry
            //
            byte[] restoreValue = (byte[])Registry.GetValue(registryPath, registryValue, null);
            // A null value means the key or value is absent, and the ribbon keeps its current
            // layout. A value of another type makes the cast throw.
            if (restoreValue == null)
                return;

            using (MemoryStream stream = new MemoryStream(restoreValue))
            {
                // A stored layout that cannot be restored is only logged. The ribbon keeps its
                // current layout.
                try
                {
                    control.RestoreLayout(stream);
                }
                catch (System.Exception e)
                {
                    Log.Debug(control, "Cannot restore layout from " + registryPath + "\\" + registryValue, e);
                }
            }
        }


    }
}
