/*
 * Finds drives by volume label or drive letter through DriveInfo.GetDrives and returns the first
 * match. The recovery and Windows lookups return null when nothing matches, but the lookup by a
 * given label throws DriveNotFoundException instead. Any error while reading a drive aborts the
 * whole search with a wrapped exception rather than skipping that drive.
 */
using LanroLin.FactoryReset.Shared.Exceptions;
using System;
using System.IO;

namespace LanroLin.FactoryReset.Shared.Helper
{
    public class DriveInfoHelper
    {
        public static DriveInfo GetRecoveryDriveInfo()
        {
            foreach (DriveInfo d in DriveInfo.GetDrives())
            {
                try
                {
                    // IsReady is checked first so VolumeLabel is never read on a drive that is not
                    // ready; labels compare case-insensitively, and only fixed drives qualify.
                    if (d.IsReady && d.DriveType == DriveType.Fixed && d.VolumeLabel.Equals(FactoryResetSharedConstants.RECOVERY_VOLUME_LABEL, StringComparison.CurrentCultureIgnoreCase))
                    {
                        return d;
                    }
                }
                catch (Exception exception)
                {
                    throw new DriveInfoHelperNotFoundException(string.Format("Could not read VolumeLabel of drive {0}", d), exception);
                }
            }

            return null;
        }

        public static DriveInfo GetWindowsDriveInfo()
        {
            foreach (DriveInfo d in DriveInfo.GetDrives())
            {
                try
                {
                    // Unlike the recovery lookup, any drive type qualifies here, so a removable
                    // drive carrying the Windows label can match.
                    if (d.IsReady && d.VolumeLabel.Equals(FactoryResetSharedConstants.WINDOWS_VOLUME_LABEL, StringComparison.CurrentCultureIgnoreCase))
                    {
                        return d;
                    }
                }
                catch (Exception exception)
                {
                    throw new DriveInfoHelperNotFoundException(string.Format("Could not read VolumeLabel of drive {0}", d), exception);
                }
            }

            return null;
        }

        public static DriveInfo GetImageInfoDriveInfo()
        {
            // Only the first character of the constant is used as the drive letter.
            return GetDriveInfoByDriveLetter(FactoryResetSharedConstants.IMAGE_INFO_DRIVE_LETTER[0]);
        }

        public static DriveInfo GetImageDriveInfo()
        {
            return GetDriveInfoByDriveLetter(FactoryResetSharedConstants.IMAGE_DRIVE_LETTER[0]);
        }

        public static DriveInfo GetDriveInfoByDriveLetter(char driveLetter)
        {
            foreach (DriveInfo d in DriveInfo.GetDrives())
            {
                // Compares the first character of the root name, e.g. C:\ gives C, ignoring case;
                // readiness is not checked, so a drive that is not ready can be returned.
                if (string.Equals(d.Name.Substring(0, 1), driveLetter.ToString(), StringComparison.OrdinalIgnoreCase))
                {
                    return d;
                }
            }

            return null;
        }

        /// <summary>
        /// Gets a drive by volume label.
        /// </summary>
        /// <param name="volumeLabel">Volume label.</param>
        /// <returns>Fixed drive with the given volume label.</returns>
        public static DriveInfo GetDriveByVolumeLabel(string volumeLabel)
        {
            foreach (DriveInfo d in DriveInfo.GetDrives())
            {
                try
                {
                    if (d.IsReady && d.DriveType == DriveType.Fixed && d.VolumeLabel.Equals(volumeLabel, StringComparison.CurrentCultureIgnoreCase))
                    {
                        return d;
                    }
                }
                catch (Exception exception)
                {
                    throw new DriveNotFoundException("Could not get the " + volumeLabel + " drive.", exception);
                }
            }
            // Reached only when no ready fixed drive carries the label.
            throw new DriveNotFoundException("Could not get the " + volumeLabel + " drive.");
        }
    }
}
