namespace VisuNetCC4.Wizards.General.Model
{
    /// <summary>
    /// Result of checking a license key entry.
    /// </summary>
    public enum LicenseError
    {
        NoError = 0,
        InvalidKey,
        /// <summary>
        /// Marks a key that has already been entered.
        /// </summary>
        DuplicatedKey,
    }
}
