using System.IO;
using System.Reflection;

namespace VisuNetCC4.Infrastructure
{
    public static class HelperFunctions
    {
        /// <summary>
        /// The folder of the running program.
        /// </summary>
        public static string GetExecutionFolder()
        {
            return Path.GetDirectoryName((Assembly.GetEntryAssembly() ?? Assembly.GetExecutingAssembly()).Location);
        }
    }
}
