using System;

namespace VisuNetCC4.Infrastructure.Exceptions
{
    /// <summary>
    /// The device answered with no service metadata.
    /// </summary>
    public class MetadataNotFoundException : Exception
    {
        public MetadataNotFoundException(string hostName) : base("No service metadata found on " + hostName + ".")
        {
        }
    }
}
