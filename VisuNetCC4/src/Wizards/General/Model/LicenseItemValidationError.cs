namespace VisuNetCC4.Wizards.General.Model
{
    /// <summary>
    /// Result of checking a license key entry.
    /// </summary>
    public enum LicenseItemValidationError
    {
        NoError = 0,
        /// <summary>
        /// Marks a key whose license information carries an error code.
        /// </summary>
        InvalidKey,
        /// <summary>
        /// Marks a key that has already been entered.
        /// </summary>
        DuplicatedKey,
    }
}
