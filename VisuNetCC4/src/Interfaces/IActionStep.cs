/*
 * One titled step of an action task, with a settable status and a callback for reporting messages.
 */
namespace VisuNetCC4.Interfaces
{
    using System;
    using VisuNetCC4.Wizards.General.Models;

    public interface IActionStep
    {
        string Title { get; }

        ActionStepStatus Status { get; set; }

        Action<string> MessageCallback { get; set; }
    }
}
