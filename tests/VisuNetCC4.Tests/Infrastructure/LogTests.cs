/*
 * Checks that LogService.Warn writes a line to the log file with the level, the full type name of
 * the source object and the message, followed by the exception text.
 */
using System;
using System.IO;
using VisuNetCC4.Infrastructure;
using VisuNetCC4.Infrastructure.Services;
using Xunit;

namespace VisuNetCC4.Tests.Infrastructure
{
    public class LogTests
    {
        [Fact]
        public void LogServiceWritesALineWithLevelSourceAndException()
        {
            // A fresh GUID keeps this entry apart from everything else in the shared log file.
            var marker = Guid.NewGuid().ToString();

            new LogService().Warn(this, "message " + marker, new InvalidOperationException("inner " + marker));

            string text;
            // FileShare.ReadWrite lets the test read the file while the logger may still hold it
            // open for writing.
            using (var stream = new FileStream(Log.LogFile, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            using (var reader = new StreamReader(stream))
            {
                text = reader.ReadToEnd();
            }

            // Two spaces follow the level text, before the type name.
            Assert.Contains("WARN  " + typeof(LogTests).FullName + " - message " + marker, text);
            Assert.Contains("inner " + marker, text);
        }
    }
}
