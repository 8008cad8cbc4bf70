/*
 * Holds an observable collection of action tasks that callers add to, clear of finished ones, and
 * run on a background thread.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace VisuNetCC4.Interfaces
{
    interface IActionService
    {
        ObservableCollection<IActionTask> ActionTasks { get; }

        void AddActionTasks(IEnumerable<IActionTask> actionTasks);

        void ClearFinishedTasks();

        void StartActionBackgroundThread();
    }
}
