/*
 * Message carrying one settable string, FullName, and nothing else.
 */
namespace VisuNetCC4.Infrastructure.Messages
{
    public class ProjectLoadedMessage
    {
        public string FullName { get; set; }
    }
}
