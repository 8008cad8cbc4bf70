namespace VisuNetCC4.Infrastructure.Messages
{
    public class ProjectedLoadedMessage
    {
        public string FullName { get; set; }
    }
}
