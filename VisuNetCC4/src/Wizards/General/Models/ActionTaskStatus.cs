/*
 * Lifecycle of an action task, from queued through initializing and waiting for maintenance mode
 * to running, ending as failed, canceled or succeeded. Its display text comes through a custom
 * type converter, and explicit values keep stored integers stable if members are reordered.
 */
using System.ComponentModel;
using System.Windows;
using VisuNetCC4.Controls;
using VisuNetCC4.Properties;

#pragma warning disable 1591
namespace VisuNetCC4.Wizards.General.Models
{
    /// <summary>
    /// Defines the possible states of a <see cref="VisuNetCC4.Interfaces.IActionTask"/>.
    /// </summary>
    [TypeConverter(typeof(ActionTaskStatusLocalizerTypeConverter))]
    public enum ActionTaskStatus
    {
        Queued = 0,
        Initializing = 1,
        WaitingForMaintenanceMode = 2,
        Running = 3,
        Failed = 4,
        Canceled = 5,
        Succeeded = 6
    }
}
