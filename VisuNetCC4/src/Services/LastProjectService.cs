/*
 * Persists startup preferences as values under one per-user registry key: the last project path,
 * the last user name and the auto-load flag.
 */
using VisuNetCC4.Infrastructure.Interfaces;
using Microsoft.Win32;

namespace VisuNetCC4.Services
{
    public class LastProjectService : ILastProjectService
    {
        const string keyName = @"HKEY_CURRENT_USER\SOFTWARE\ExampleVendor\VisuNetCC";
        const string lastProjectKey = "LastProject";
        const string shouldAutoloadKey = "ShouldAutoloadLastProject";
        const string lastUserKey = "LastUser";

        public bool GetShouldAutoLoadLastProject()
        {
            // Registry.GetValue returns null when the key is absent and the default when the value
            // is absent. A non-integer value also becomes 1 through the cast, so only a stored 0
            // disables auto-load.
            var registryValue = Registry.GetValue(keyName, shouldAutoloadKey, 1) as int? ?? 1;
            
            if (registryValue == 0)
            {
                return false;
            }

            return true;
        }

        public void SetShouldAutoLoadLastProject(bool value)
        {
            Registry.SetValue(keyName, shouldAutoloadKey, value ? 1 : 0);
        }
        
        public string GetLastProject()
        {
            // Returns null when the key is absent, and an empty string when only the value is
            // missing.
            return Registry.GetValue(keyName, lastProjectKey, string.Empty) as string;
        }

        public void SetLastProject(string path)
        {
            Registry.SetValue(keyName, lastProjectKey, path);
        }

        public string GetLastUserName()
        {
           return Registry.GetValue(keyName, lastUserKey, string.Empty) as string;
        }

        public void SetLastUser(string userName)
        {
            Registry.SetValue(keyName, lastUserKey, userName);
        }

        /// <summary>
        /// Writes empty strings rather than deleting the values, and leaves the auto-load flag
        /// unchanged.
        /// </summary>
        public void Clear()
        {
            SetLastProject(string.Empty);
            SetLastUser(string.Empty);
        }
    }
}
