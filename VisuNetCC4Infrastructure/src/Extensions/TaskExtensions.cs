using System.Threading.Tasks;

namespace VisuNetCC4.Infrastructure.Extensions
{
    public static class TaskExtensions
    {
        /// <summary>
        /// Lets a task run on without waiting for it; a fault it ends with is logged.
        /// </summary>
        public static void FireAndForget(this Task task)
        {
            task.ContinueWith(t => Log.Error(typeof(TaskExtensions), "Task failed.", t.Exception),
                TaskContinuationOptions.OnlyOnFaulted);
        }
    }
}
