/*
 * Supplies fixed sample values for the update view's designer: a download running at 50 percent
 * and four identical sample updates, the first of which is shown as the newest.
 */
using System.Collections.Generic;
using VisuNetCC4.Infrastructure.DataTypes;

namespace VisuNetCC4.Views.Main
{
    /// <summary>
    /// Design Time ViewModel of MainUpdateView.
    /// </summary>
    public class MainUpdateViewModelDesignTime
    {
        public bool CheckForUpdateRunning => false;
        public int DownloadPercentageValue => 50;
        public bool UpdateDownloadRunning => true;
        /// <summary>
        /// Updates builds a new list on every access, so each read of this property returns a fresh
        /// sample object.
        /// </summary>
        public VisuNetCCUpdate NewestUpdate => Updates[0];

        public List<VisuNetCCUpdate> Updates
            => new List<VisuNetCCUpdate>
               {
                   new VisuNetCCUpdate(new System.Version(1, 0, 0, 0), "18-12345", "VisuNet CC", "Description", "Changelog",
                       "Url", "Webpage", System.DateTime.Now),
                   new VisuNetCCUpdate(new System.Version(1, 0, 0, 0), "18-12345", "VisuNet CC", "Description", "Changelog",
                       "Url", "Webpage", System.DateTime.Now),
                   new VisuNetCCUpdate(new System.Version(1, 0, 0, 0), "18-12345", "VisuNet CC", "Description", "Changelog",
                       "Url", "Webpage", System.DateTime.Now),
                   new VisuNetCCUpdate(new System.Version(1, 0, 0, 0), "18-12345", "VisuNet CC", "Description", "Changelog",
                       "Url", "Webpage", System.DateTime.Now)
               };
    }
}
