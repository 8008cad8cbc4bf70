/*
 * Supplies the current single sign-on name as a string.
 */
namespace VisuNetCC4.Services
{
    public interface ISingleSignOnService
    {
        string GetCurrentSingleSignOnName();
    }
}
