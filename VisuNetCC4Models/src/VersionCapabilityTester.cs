/*
 * Answers feature questions about a device by comparing its protocol revision string with fixed
 * minimum versions. The two offline and online data classes each build one from their stored
 * version strings and rebuild it whenever those strings change. Callers then ask the Supports
 * methods instead of comparing version strings themselves.
 */
using System;

namespace VisuNetCC4.Models
{
	/// <summary>
	/// Simplifies testing of protocol features.
	/// </summary>
	public sealed class VersionCapabilityTester
	{
		private readonly Version protocolRevision;
		private readonly Version shellVersion;

		/// <summary>
		/// If a string is null or cannot be parsed, it falls back to 0.0. With 0.0, every Supports
		/// check returns false, so an unknown device gets no optional features.
		/// </summary>
		internal VersionCapabilityTester(string protocolRevision, string shellVersion)
		{
			if (!Version.TryParse(protocolRevision, out this.protocolRevision))
			{
				this.protocolRevision = new Version(0, 0);
			}

			if (!Version.TryParse(shellVersion, out this.shellVersion))
			{
				this.shellVersion = new Version(0, 0);
			}
		}

		public bool SupportsEditingAutoConnectInformation()
		{
			// Version compares component by component, so "1.2" and "2.0" pass, while "1.1.9"
			// fails.
			return this.protocolRevision >= new Version(1, 2);
		}

		public bool SupportsEditingShowVolumeMixerApp()
		{
			// Unlike its neighbours, this only accepts major version 1: "1.2" gives true, but
			// "2.1" gives false.
			return this.protocolRevision.Major == 1 && this.protocolRevision.Minor >= 2;
		}

		public bool SupportsEditingOskButtonOpenAtStartup()
		{
			return this.protocolRevision >= new Version(1, 2);
		}

		public bool SupportsEditingVisuNetCcMaxClockSkew()
		{
			return this.protocolRevision >= new Version(1, 2);
		}

		public bool SupportsOpeningTaskSwitcher()
		{
			return this.protocolRevision >= new Version(1, 3);
		}

		public bool SupportsEditingNetworkSettings()
		{
			return this.protocolRevision >= new Version(1, 3);
		}

		public bool SupportSecureTunnelSettings()
		{
			return this.protocolRevision >= new Version(2, 1);
		}

		public bool SupportDesktopSharingPasswordSetting()
		{
			return this.protocolRevision >= new Version(2, 1);
		}

		public bool SupportsPrevisPinSetting()
		{
			return this.protocolRevision >= new Version(2, 2);
		}

		public bool SupportsFactoryResetPassword()
		{
			return this.protocolRevision >= new Version(2, 3);
		}

		public bool SupportsHideSystemToolsAndWedge()
		{
			return this.protocolRevision >= new Version(2, 4);
		}

		public bool SupportsTabTipAsOSK()
		{
			return this.protocolRevision >= new Version(2, 4);
		}

		public bool SupportsCleanup()
		{
			return this.protocolRevision >= new Version(2, 4);
		}

		public bool SupportsPerformanceData()
		{
			return this.protocolRevision >= new Version(2, 4);
		}

		public bool SupportsAutoLogout()
		{
			return this.protocolRevision >= new Version(2, 5);
		}

		public bool SupportsQuickMenu()
		{
			return this.protocolRevision >= new Version(2, 5);
		}

		public bool SupportsWallpaperLogo()
		{
			return this.protocolRevision >= new Version(2, 5);
		}

		private static bool VersionAtLeast(Version serviceVersionToTest, Version serviceVersionAtLeast)
		{
			return serviceVersionToTest >= serviceVersionAtLeast;
		}
	}
}
