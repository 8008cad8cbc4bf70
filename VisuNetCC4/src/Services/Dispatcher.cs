/*
 * Runs actions on the WPF application's UI dispatcher. Invoke blocks until the action is done,
 * while InvokeAsync returns a Task, or null when there is no application or dispatcher.
 */
using System;
using System.Threading.Tasks;
using System.Windows;
using VisuNetCC4.Infrastructure.Interfaces;

namespace VisuNetCC4.Services
{
    public class Dispatcher : IDispatcher
    {
        public void Invoke(Action action)
        {
            Application.Current.Dispatcher.Invoke(action);
        }

        public Task InvokeAsync(Action action)
        {
            return Application.Current?.Dispatcher?.InvokeAsync(action)?.Task;
        }
    }
}
