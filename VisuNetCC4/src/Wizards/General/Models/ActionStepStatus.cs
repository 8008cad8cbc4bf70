/*
 * Lifecycle of one action step: waiting, running, then failed or succeeded.
 */
namespace VisuNetCC4.Wizards.General.Models
{
    public enum ActionStepStatus
    {
        Waiting,
        Running,
        Failed,
        Succeeded
    }
}
