namespace VisuNetCC4.ProfileDialogs
{
    /// <summary>
    /// A connection option.
    /// </summary>
    public class BackupConnectionOption
    {
        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the UUID.
        /// </summary>
        public string UUID { get; set; }
    }
}
