/*
 * Checks that queued actions run on the action service's background thread and that clearing
 * finished actions leaves only the one still running. The test's own ActionService is bound into
 * the shared IoC kernel before the log view model is built, so both see one task collection. A
 * task built on an already completed Task succeeds at once. A task built on an unset
 * TaskCompletionSource stays Running until the test releases it at the end.
 */
using System;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Threading;
using System.Threading.Tasks;
using VisuNetCC4.Infrastructure;
using VisuNetCC4.Interfaces;
using VisuNetCC4.Services;
using VisuNetCC4.Views.RMDevices;
using VisuNetCC4.Wizards.General.Models;
using Xunit;

namespace VisuNetCC4.Tests.App
{
    [Collection("App")]
    public class ActionHistoryTests
    {
        [Fact]
        public void QueuedActionsRunInTheBackgroundAndFinishedOnesCanBeCleared()
        {
            var actions = new ActionService();
            // ToMethod hands out this exact instance; the binding comes before ActionLogViewModel
            // is created, and the Same assertion below expects the view model's ActionTasks to be
            // this service's collection.
            IoC.Instance.Kernel.Bind<IActionService>().ToMethod(context => actions);
            var log = new ActionLogViewModel();
            actions.StartActionBackgroundThread();
            var blocker = new TaskCompletionSource<bool>();
            var quick = new Action(Task.CompletedTask);
            var slow = new Action(blocker.Task);

            actions.AddActionTasks(new[] { quick, slow });
            Assert.Same(actions.ActionTasks, log.ActionTasks);
            var watch = Stopwatch.StartNew();
            // Polls every 20 ms for at most 5 seconds. On timeout the loop just ends and the
            // assertion below fails instead of the test hanging.
            while ((quick.ActionTaskStatus != ActionTaskStatus.Succeeded || slow.ActionTaskStatus != ActionTaskStatus.Running) && watch.ElapsedMilliseconds < 5000)
            {
                Thread.Sleep(20);
            }

            actions.ClearFinishedTasks();
            Assert.Equal(new IActionTask[] { slow }, log.ActionTasks);
            // Completing the blocker lets the slow task's Execute reach Succeeded, so its await is
            // not left pending after the test.
            blocker.SetResult(true);
        }

        private class Action : IActionTask
        {
            private readonly Task work;

            public Action(Task work) => this.work = work;

            public string StartTime => string.Empty;

            public string ActionType { get; set; }

            public string HostName => "127.0.0.1";

            public string Name => "panel";

            public double Progress => 0;

            public ActionTaskStatus ActionTaskStatus { get; private set; }

            public string Message => string.Empty;

            public IActionStep CurrentStep => null;

            public ObservableCollection<IActionStep> Steps { get; set; }

            public async Task Execute(CancellationToken cancelToken)
            {
                // Running is set before the await, so while work is incomplete the poll in the
                // test sees Running; for an already completed task the status passes straight on
                // to Succeeded.
                ActionTaskStatus = ActionTaskStatus.Running;
                await work;
                ActionTaskStatus = ActionTaskStatus.Succeeded;
            }
        }
    }
}
