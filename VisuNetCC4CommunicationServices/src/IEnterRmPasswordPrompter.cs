/*
 * Asynchronously asks the user for a password for one XmlRMDevice, yielding a bool.
 */
using System.Threading.Tasks;
using VisuNetCC4.Models;

namespace VisuNetCC4.CommunicationServices
{
    public interface IEnterRmPasswordPrompter
    {
        Task<bool> PromptUserToEnterPasswordAsync(XmlRMDevice rm);
    }
}
