/*
 * Marker message without data; receivers act on its type alone.
 */
namespace VisuNetCC4.Infrastructure.Messages
{
    public class NewProjectCreatedMessage
    {
    }
}
