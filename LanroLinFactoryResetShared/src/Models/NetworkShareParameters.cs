/*
 * Holds the path and credentials for a network share, each defaulting to an empty string; Clone
 * returns a shallow memberwise copy.
 */
using System;

namespace LanroLin.FactoryReset.Shared.Models
{
    [Serializable]
    public class NetworkShareParameters : ICloneable
    {
        public string Path { get; set; } = string.Empty;

        public string Username { get; set; } = string.Empty;

        public string Password { get; set; } = string.Empty;

        public object Clone()
        {
            return this.MemberwiseClone();
        }
    }
}
