/*
 * A cancellable unit of work for one host, exposing its start time, progress, status and message,
 * plus an observable list of steps and the current one.
 */
using System.Collections.ObjectModel;
using System.Threading;
using System.Threading.Tasks;
using VisuNetCC4.Wizards.General.Models;

namespace VisuNetCC4.Interfaces
{
    public interface IActionTask
    {
        string StartTime { get; }

        string ActionType { get; set; }

        string HostName { get; }

        string Name { get; }

        double Progress { get; }

        ActionTaskStatus ActionTaskStatus { get; }

        string Message { get; }

        IActionStep CurrentStep { get; }

        ObservableCollection<IActionStep> Steps { get; set; }

        Task Execute(CancellationToken cancelToken);
    }
}
