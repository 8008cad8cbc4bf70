/*
 * Runs queued action tasks on one background worker thread, starting a new one only while fewer
 * than the configured maximum are running. AddActionTasks puts each task into the observable
 * ActionTasks list and into a pending queue, then wakes the worker through an event. Tasks stay in
 * ActionTasks until ClearFinishedTasks drops the finished ones. Each worker pass removes completed
 * Tasks, starts at most one pending task, and blocks on the event when idle.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using VisuNetCC4.Infrastructure;
using VisuNetCC4.Infrastructure.Extensions;
using VisuNetCC4.Infrastructure.Services;
using VisuNetCC4.Interfaces;
using VisuNetCC4.Wizards.General.Models;

namespace VisuNetCC4.Services
{
    class ActionService : IActionService
    {
        private bool isRunning;
        /// <summary>
        /// Auto-reset: a Set made while the worker is busy stays signaled until the next WaitOne,
        /// so no wake-up is lost.
        /// </summary>
        private AutoResetEvent newActionEvent = new AutoResetEvent(false);
        private ConcurrentQueue<IActionTask> notRunning = new ConcurrentQueue<IActionTask>();

        public ObservableCollection<IActionTask> ActionTasks { get; } = new ObservableCollection<IActionTask>();

        public void AddActionTasks(IEnumerable<IActionTask> actionTasks)
        {
            foreach (var actionTask in actionTasks)
            {
                ActionTasks.Add(actionTask);
                notRunning.Enqueue(actionTask);
            }

            // Signals only when work is pending, so an empty batch with an empty queue leaves the
            // worker asleep.
            if (newActionEvent != null && !notRunning.IsEmpty)
            {
                newActionEvent.Set();
            }
        }

        public void ClearFinishedTasks()
        {
            // ToArray takes a snapshot first, because removing from the ObservableCollection while
            // enumerating it would throw.
            var finishedTasks = ActionTasks.Where(x =>
                x.ActionTaskStatus == ActionTaskStatus.Failed ||
                x.ActionTaskStatus == ActionTaskStatus.Succeeded ||
                x.ActionTaskStatus == ActionTaskStatus.Canceled)
                .ToArray();


            for (int i = 0; i < finishedTasks.Length; i++)
            {
                ActionTasks.Remove(finishedTasks[i]);
            }
        }

        public void StartActionBackgroundThread()
        {
            // A second worker would dequeue from the same queue and let twice the limit run.
            if (isRunning)
            {
                Log.Warn(this, "Action Background Thread already started.");
                return;
            }

            isRunning = true;
            var thread = new Thread(ActionBackgroundThreadRoutine)
            {
                IsBackground = true
            };
            thread.Start();
        }

        private void ActionBackgroundThreadRoutine()
        {
            var runningTasks = new List<Task>();

            while (true)
            {
                try
                {
                    var maxCount = VisuNetCC4.Infrastructure.Services.VisuNetCCSettingsService.Instance.MaxSimultaneousActions;

                    if (runningTasks.Count > 0)
                    {
                        // Walks backwards so that RemoveAt does not shift entries that are still
                        // to be checked.
                        for (int i = runningTasks.Count - 1; i >= 0; i--)
                        {
                            if (runningTasks[i].Status == TaskStatus.Canceled ||
                                runningTasks[i].Status == TaskStatus.Faulted ||
                                runningTasks[i].Status == TaskStatus.RanToCompletion)
                            {
                                Log.Debug(this, "Action Task finished.");
                                runningTasks.RemoveAt(i);
                            }
                        }
                    }
                    // Starts at most one task per pass. With five pending tasks and a limit of 3,
                    // three start over about 300 ms, and the other two wait until a running Task
                    // reaches a final status.
                    if (notRunning.IsEmpty == false && runningTasks.Count < maxCount)
                    {
                        if (notRunning.TryDequeue(out var actionTask))
                        {
                            var cts = new CancellationTokenSource();
                            var task = actionTask.Execute(cts.Token);
                            runningTasks.Add(task);
                            task.FireAndForget();
                            Log.Debug(this, "Action Task started.");
                        }
                        else
                        {
                            Log.Error(this, "Could not dequeue Task.");
                        }
                    }
                    // Sleeps only when fully idle; the 60-second timeout reruns the loop even
                    // without a Set.
                    if (runningTasks.Count <= 0 && notRunning.IsEmpty)
                    {
                        newActionEvent?.WaitOne(60000);
                    }
                    
                    Thread.Sleep(100);
                }
                catch (Exception ex)
                {
                    // Catching everything keeps the worker loop alive.
                    Log.Error(this, "Error during ActionBackgroundThreadRoutine.", ex);
                }
            }
        }

    }
}
