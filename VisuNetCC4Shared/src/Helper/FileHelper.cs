/*
 * Asynchronous whole-file reads that never throw: a missing file or any I/O failure yields an
 * empty array or an empty string. Files are opened for shared reading with asynchronous,
 * sequential-scan options and a 4096-byte buffer. The UTF-8 overloads delegate to the ones that
 * take an encoding. Because errors and missing files look the same as an empty file, callers
 * cannot tell them apart.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Threading.Tasks;


namespace VisuNetCC4.Shared.Helper
{ 
    public static class FileHelper
    {
        private const int DEFAULTBUFFERSIZE = 4096;
        private const FileOptions DEFAULTOPTIONS = FileOptions.Asynchronous | FileOptions.SequentialScan;

        /// <summary>
        /// This function reads all lines (no line breaks like NewLine inside line supported) in a given file using
        /// a encoding of UTF8.
        /// </summary>
        public static Task<string[]> ReadAllLinesAsync(string path) => ReadAllLinesAsync(path, Encoding.UTF8);

        /// <summary>
        /// This function reads all lines (no line breaks like NewLine inside line supported) in a given file using
        /// a given encoding.
        /// </summary>
        public static async Task<string[]> ReadAllLinesAsync(string path, Encoding encoding)
        {
            var lines = new List<string>();
            try
            {
                if (File.Exists(path))
                {
                    // FileShare.Read lets other readers open the file but makes the open fail if
                    // another handle holds it for writing.
                    using (var stream = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.Read, DEFAULTBUFFERSIZE, DEFAULTOPTIONS))
                    using (var reader = new StreamReader(stream, encoding))
                    {
                        // ReadLineAsync splits on CR, LF or CRLF and returns null at end of file,
                        // which ends the loop.
                        while (await reader.ReadLineAsync() is string line)
                        {
                            lines.Add(line);
                        }
                    }
                }
            }
            catch { await Task.Yield(); }
            // Lines read before a failure are kept, so a partial array can be returned.
            return lines.ToArray();
        }

        /// <summary>
        /// This function reads the full text in a given file using a encoding of UTF8.
        /// </summary>
        public static Task<string> ReadAllTextAsync(string path) => ReadAllTextAsync(path, Encoding.UTF8);

        /// <summary>
        /// This function reads the full text in a given file using a given encoding.
        /// </summary>
        public static async Task<string> ReadAllTextAsync(string path, Encoding encoding)
        {
            try
            {
                if (File.Exists(path))
                {
                    using (var stream = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.Read, DEFAULTBUFFERSIZE, DEFAULTOPTIONS))
                    using (var reader = new StreamReader(stream, encoding))
                    {
                        // StreamReader detects a byte order mark and then uses that encoding
                        // instead of the one given.
                        return await reader.ReadToEndAsync();
                    }
                }
            }
            catch { await Task.Yield(); }
            // Also the result for a missing file or any caught exception.
            return string.Empty;
        }
    }
}
