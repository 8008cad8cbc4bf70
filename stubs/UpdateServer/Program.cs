// Stand-in for the update server: the console host.
using System;
using System.Threading;

namespace UpdateServer
{
    /// <summary>
    /// UpdateServer.exe [folder] [prefix]: serves the folder (default the current one) at the prefix
    /// (default http://127.0.0.1:8090/, the program's default UpdateServerUrl).
    /// </summary>
    internal static class Program
    {
        private static void Main(string[] args)
        {
            var folder = args.Length > 0 ? args[0] : ".";
            var prefix = args.Length > 1 ? args[1] : "http://127.0.0.1:8090/";
            using (var server = new Server(prefix, folder))
            {
                server.Start();
                Console.WriteLine($"Update server stand-in at {prefix} serving {folder}. Enter stops it.");
                if (Console.ReadLine() == null)
                {
                    // No console input (started in the background): serve until the process is ended.
                    Thread.Sleep(Timeout.Infinite);
                }
            }
        }
    }
}
