namespace VisuNetCC4.Infrastructure.DataTypes
{
    /// <summary>
    /// How far a download has come; DownloadPercentage runs from 0 to 1.
    /// </summary>
    public class DownloadProgress
    {
        public DownloadProgress(double downloadPercentage)
        {
            DownloadPercentage = downloadPercentage;
        }

        public double DownloadPercentage { get; }
    }
}
