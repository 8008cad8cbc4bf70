/*
 * Returns the name of the Windows identity the current process or thread runs under.
 */
using System.Security.Principal;

namespace VisuNetCC4.Services
{
    public class SingleSignOnService : ISingleSignOnService
    {
        public string GetCurrentSingleSignOnName()
        {
            return WindowsIdentity.GetCurrent().Name;
        }
    }
}
