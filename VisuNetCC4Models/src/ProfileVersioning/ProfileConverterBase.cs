using System;
using System.Linq;
using System.Xml.Linq;
using VisuNetServiceContracts;

namespace VisuNetCC4.Models.ProfileVersioning;

/// <summary>
/// The Profile converter base class.
/// </summary>
abstract class ProfileConverterBase : IProfileConverter
{

    #region Properties

    /// <summary>
    /// Abstract property for the version of profile from which to convert (downgrade).
    /// </summary>
    public abstract Version ConvertsFromVersion { get; }

    /// <summary>
    /// Abstract property for the version of profile to which to convert (upgrade).
    /// </summary>
    public abstract Version ConvertsToVersion { get; }

    /// <summary>
    /// Gets or sets the X element. Overriden by array generic.
    /// </summary>
    /// <value>
    /// The X element.
    /// </value>
    public virtual XElement XElement { get; set; }

    #endregion Properties

    #region Methods

    /// <summary>
    /// Downgrades the profile.
    /// </summary>
    /// <param name="profileInformation">The profile information.</param>
    /// <returns></returns>
    public virtual ProfileInformation DowngradeProfile(ProfileInformation profileInformation)
    {
        // The XElement property is working state shared by the helpers below, so one converter
        // instance must not convert two profiles at once.
        XElement = XElement.Parse(profileInformation.SettingsXml);

        Downgrade(profileInformation);

        // Written back without formatting, so SettingsXml stays a single line after any
        // conversion.
        profileInformation.SettingsXml = XElement.ToString(SaveOptions.DisableFormatting);

        return profileInformation;
    }

    /// <summary>
    /// Upgrades the profile.
    /// </summary>
    /// <param name="profileInformation">The profile information.</param>
    /// <returns></returns>
    public virtual ProfileInformation UpgradeProfile(ProfileInformation profileInformation)
    {
        XElement = XElement.Parse(profileInformation.SettingsXml);

        Upgrade(profileInformation);

        profileInformation.SettingsXml = XElement.ToString(SaveOptions.DisableFormatting);

        return profileInformation;
    }

    /// <summary>
    /// Add new xelement without value
    /// </summary>
    /// <param name="key"></param>
    public void AddXElement(string key)
    {
        // Adds are appended as direct children of the profile root and never check for an existing
        // element, so calling one twice yields duplicates.
        XElement.Add(new XElement(key));
    }

    /// <summary>
    /// Add new xelement with string value
    /// </summary>
    /// <param name="key"></param>
    /// <param name="value"></param>
    public void AddXElement(string key, string value)
    {
        XElement.Add(new XElement(key, value));
    }

    /// <summary>
    /// Add new xelement with bool value
    /// </summary>
    /// <param name="key"></param>
    /// <param name="value"></param>
    public void AddXElement(string key, bool value)
    {
        XElement.Add(new XElement(key, value));
    }

    /// <summary>
    /// Add new xelement with int value
    /// </summary>
    /// <param name="key"></param>
    /// <param name="value"></param>
    public void AddXElement(string key, int value)
    {
        XElement.Add(new XElement(key, value));
    }

    /// <summary>
    /// Add new xelement with a value unless the profile already has one of that name
    /// </summary>
    /// <param name="key"></param>
    /// <param name="value"></param>
    public void AddMissingXElement(string key, object value)
    {
        if (XElement.Element(key) == null)
        {
            XElement.Add(new XElement(key, value));
        }
    }

    /// <summary>
    /// Remove the element
    /// </summary>
    /// <param name="key"></param>
    public void RemoveXElement(string key)
    {
        // Removes every direct child with that name; a missing element is not an error.
        XElement.Elements().Where(element => element.Name == key).Remove();
    }

    /// <summary>
    /// Set a string value for an element
    /// </summary>
    /// <param name="key"></param>
    public void SetXElement(string key, string value)
    {
        // Single throws when the element is missing or appears more than once, so a converter may
        // set only elements known to exist exactly once.
        XElement.Elements().Single(element => element.Name == key).SetValue(value);
    }

    /// <summary>
    /// Set a bool value for an element
    /// </summary>
    /// <param name="key"></param>
    /// <param name="value"></param>
    public void SetXElement(string key, bool value)
    {
        XElement.Elements().Single(element => element.Name == key).SetValue(value);
    }

    /// <summary>
    /// Set a int value for an element
    /// </summary>
    /// <param name="key"></param>
    /// <param name="value"></param>
    public void SetXElement(string key, int value)
    {
        XElement.Elements().Single(element => element.Name == key).SetValue(value);
    }

    /// <summary>
    /// Downgrade operation that subclasses must define
    /// </summary>
    /// <param name="profileInformation">The <see cref="ProfileInformation"/> object.</param>
    /// <returns>The profileInformation that has been downgraded.</returns>
    public abstract ProfileInformation Downgrade(ProfileInformation profileInformation);

    /// <summary>
    /// Upgrade operation that subclasses must define
    /// </summary>
    /// <param name="profileInformation">The <see cref="ProfileInformation"/> object.</param>
    /// <returns>The profileInformation that has been upgraded.</returns>
    public abstract ProfileInformation Upgrade(ProfileInformation profileInformation);

    #endregion Methods
}
