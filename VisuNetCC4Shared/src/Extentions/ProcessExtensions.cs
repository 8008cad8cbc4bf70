/*
 * Extension methods for Process that wait for exit or for a main window, find child processes
 * through WMI Win32_Process queries, and find a parent through performance counters.
 * WaitForExitAsync bridges the Exited event to a task and can kill the process on timeout. The
 * child lookups open each PID returned by the query and skip ones that vanished or exited. Parent
 * chains two helpers: first resolving the process's indexed counter instance name, then reading
 * that instance's creating-process ID.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Management;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Threading;


namespace VisuNetCC4.Shared.Extentions
{ 
    /// <summary>
    /// Contains all extensions for the <see cref="Process"/> type.
    /// </summary>
    public static class ProcessExtensions
    {
        /// <summary>
        /// Waits for a process to exit async
        /// </summary>
        /// <param name="process">Process object</param>
        /// <param name="cancellationToken">Cancellation token</param>
        /// <param name="timeout">Time-out duration</param>
        /// <returns>
        /// <see langword="true"/> if no timeout occurred; otherwise <see langword="false"/>.
        /// </returns>
        public static async Task<bool> WaitForExitAsync(this Process process,
            CancellationToken cancellationToken = default, TimeSpan? timeout = default)
        {
            // Completed only by the Exited event or by cancellation; the timeout path does not
            // complete it directly but relies on Kill causing the process to exit and raise
            // Exited.
            var tcs = new TaskCompletionSource<bool>();
            var isSuccess = true;
            // Ticks are raised on the dispatcher of the thread that created the timer.
            var timer = new DispatcherTimer();
            // On timeout the process is killed and the result marked false; the resulting exit
            // then completes the wait.
            EventHandler timerTick = (sender, e) =>
            {
                timer.Stop();
                process.Kill();
                isSuccess = false;
            };
            EventHandler processExited = (sender, e) => tcs.TrySetResult(true);

            if (timeout != null)
            {
                timer.Interval = (TimeSpan)timeout;
                timer.Tick += timerTick;
                // what should happen when timer ends, starting timer
                timer.Start();
            }

            // Subscribing before the HasExited check means an exit that happens after the check
            // still completes tcs rather than being missed.
            process.EnableRaisingEvents = true;
            process.Exited += processExited;
            try
            {
                // Already exited: returns without awaiting, and the finally block still
                // unsubscribes and stops the timer.
                if (process.HasExited)
                {
                    return isSuccess;
                }

                // Cancellation makes the await throw TaskCanceledException, which reaches the
                // caller after the finally block runs.
                using (cancellationToken.Register(() => tcs.TrySetCanceled()))
                {
                    // wait until process is exited
                    await tcs.Task;
                }
            }
            finally
            {
                process.Exited -= processExited;
                // unsubscribe from timer completed event and stop the timer
                if (timeout != null)
                {
                    timer.Tick -= timerTick;
                    timer.Stop();
                }
            }
            // False only when the timer tick ran before the exit was observed.
            return isSuccess;
        }

        /// <summary>
        /// Returns the child <see langword="processes"/> of the given process.
        /// </summary>
        public static IEnumerable<Process> GetChildProcesses(this Process process)
        {
            var processes = new List<Process>();

            // WMI query for processes whose parent ID is this process; entries may refer to
            // processes that have exited since the query.
            using (var mos = new ManagementObjectSearcher(string.Format("Select * From Win32_Process Where ParentProcessID={0}", process.Id)))
            {
                foreach (var o in mos.Get())
                {
                    try
                    {
                        // GetProcessById throws when the PID no longer exists; the empty catch
                        // skips such entries, so an empty list means no live children were found.
                        var p = Process.GetProcessById(Convert.ToInt32(o["ProcessID"]));
                        if (!p.HasExited)
                        {
                            processes.Add(p);
                        }
                    }
                    catch { }
                }
            }

            return processes;
        }

        /// <summary>
        /// Returns the first child <see langword="process"/> of the given process
        /// that matches and the given verify function returning result.
        /// </summary>
        public static async Task<Process> FindChildProcessByNameAsync(this Process process, 
            Func<string, bool> verify) =>
            await Task.Run(() =>
            {
                // Runs on the thread pool because the WMI query blocks; stops at the first live
                // child whose ProcessName, which has no file extension, passes verify.
                using (var mos = new ManagementObjectSearcher(string.Format("Select * From Win32_Process Where ParentProcessID={0}", process.Id)))
                {
                    foreach (var o in mos.Get())
                    {
                        try
                        {
                            var p = Process.GetProcessById(Convert.ToInt32(o["ProcessID"]));
                            if (!p.HasExited)
                            {
                                if (verify(p.ProcessName))
                                {
                                    return p;
                                }
                            }
                        }
                        catch { }
                    }
                }
                // Null when no child matches or every lookup failed.
                return null;
            });
        
        /// <summary>
        /// Resolves this process's counter instance name, reads that instance's Creating Process ID
        /// and opens the process with that ID; throws if that process no longer exists.
        /// </summary>
        public static Process Parent(this Process process) =>
            FindPidFromIndexedProcessName(FindIndexedProcessName(process.Id));

        private static string FindIndexedProcessName(int pid)
        {
            // Processes sharing a name get counter instances name, name#1, name#2 and so on; each
            // is probed until its ID Process value equals pid, so with three notepad instances the
            // loop tries notepad, notepad#1, notepad#2.
            var processName = Process.GetProcessById(pid).ProcessName;
            var processesByName = Process.GetProcessesByName(processName);
            string processIndexedName = null;

            for (var index = 0; index < processesByName.Length; index++)
            {
                processIndexedName = index == 0 ? processName : processName + "#" + index;
                using (var processIdCounter = new PerformanceCounter("Process", "ID Process", processIndexedName))
                {
                    if ((int) processIdCounter.NextValue() == pid)
                    {
                        return processIndexedName;
                    }
                }
            }

            // If no instance matches, the last probed name is returned, or null when the name
            // lookup returned no processes.
            return processIndexedName;
        }

        private static Process FindPidFromIndexedProcessName(string indexedProcessName)
        {
            using var parentIdCounter = new PerformanceCounter("Process", "Creating Process ID", indexedProcessName);
            // NextValue returns a float, truncated here to the integer PID.
            return Process.GetProcessById((int)parentIdCounter.NextValue());
        }
        
        public static async Task<IntPtr> WaitForMainWindowAsync(this Process process,
            CancellationToken cancellationToken = default, TimeSpan timeSpan = default)
        {
            // A zero TimeSpan is treated as unset and replaced by a 100 ms poll interval.
            if (timeSpan == default)
            {
                timeSpan = TimeSpan.FromMilliseconds(100);
            }
            try
            {
                // Check if cancellation was requested   
                while (!cancellationToken.IsCancellationRequested)
                {
                    // Refresh discards cached data so HasExited and MainWindowHandle reflect the
                    // current state.
                    process.Refresh();
                    if (process.HasExited)
                    {
                        return IntPtr.Zero;
                    }
                    var wnd = process.MainWindowHandle;
                    if (wnd != IntPtr.Zero)
                    {
                        return wnd;
                    }
                    // Cancellation during the delay throws TaskCanceledException, which is not
                    // caught here and reaches the caller; cancellation seen at the loop check
                    // returns IntPtr.Zero instead.
                    await Task.Delay(timeSpan, cancellationToken);
                }
            }
            catch (InvalidOperationException) { }
            // IntPtr.Zero covers exit, cancellation seen at the loop check, and
            // InvalidOperationException, which is raised when no system process is associated.
            return IntPtr.Zero;
        }
    }
}
