/*
 * Derives a device identifier from WMI hardware properties and returns it as a SHA-512 hash
 * converted to text. Each property is read from every instance of its WMI class, sorted and
 * joined; the joined values are then concatenated and hashed. EncryptionService builds its 1.0.0
 * and 1.1.0 keys from the two variants, and GetDeviceId returns the 1.1.0 one.
 */
using System;
using System.Collections.Generic;
using System.Management;
using LanroLin.FactoryReset.Shared.Converter;

namespace LanroLin.FactoryReset.Shared.Services
{
    public class DeviceIdService
    {
        public static string GetDeviceId()
        {
            return GetDeviceId110();
        }

        /// <summary>
        /// Returns the ID of the device.
        /// </summary>
        /// <returns></returns>
        public static string GetDeviceId100()
        {
            string cpuId = GetValue("Win32_Processor", "ProcessorId");
            // This includes the MAC addresses of adapter configurations, so the result changes
            // when an adapter is added or removed; the 1.1.0 variant leaves them out.
            string macAddress = GetValue("Win32_NetworkAdapterConfiguration", "MACAddress");
            string serialNumber = GetValue("Win32_BaseBoard", "SerialNumber");
            string uuid = GetValue("Win32_ComputerSystemProduct", "UUID");

            // Values are concatenated without separators; a change to any one of them changes the
            // hash and therefore the derived key.
            return HashDeviceId(cpuId + macAddress + serialNumber + uuid);
        }

        public static string GetDeviceId110()
        {
            string cpuId = GetValue("Win32_Processor", "ProcessorId");
            string serialNumber = GetValue("Win32_BaseBoard", "SerialNumber");
            string uuid = GetValue("Win32_ComputerSystemProduct", "UUID");

            return HashDeviceId(cpuId + serialNumber + uuid);
        }

        private static string HashDeviceId(string deviceId)
        {
            // The hash covers the byte form that ByteArrayConverter produces from the string.
            byte[] deviceIdBytes = ByteArrayConverter.StringToByteArray(deviceId);

            System.Security.Cryptography.SHA512Managed sha512 = new System.Security.Cryptography.SHA512Managed();
            return ByteArrayConverter.ByteArrayToString(sha512.ComputeHash(deviceIdBytes));
        }

        private static string GetValue(string wmiClass, string wmiProperty)
        {
            // Instances whose property is null or not a string are skipped.
            List<string> list = new List<string>();
            using (ManagementClass mc = new ManagementClass(wmiClass))
            {
                foreach (ManagementObject item in mc.GetInstances())
                {
                    try
                    {
                        string value = item[wmiProperty] as string;
                        if (value != null)
                        {
                            list.Add(value);
                        }
                    }
                    finally
                    {
                        item.Dispose();
                    }
                }
                // Sorting makes the result independent of the order in which WMI returns
                // instances: values B and A always give "A,B".
                list.Sort();
                return string.Join(",", list);
            }
        }

        /// <summary>
        /// Searches the current system drive and returns the serial number of the physical drive it is on.
        /// </summary>
        /// <returns></returns>
        private static string GetSystemDriveSerialNumber()
        {
            // win32_logicaldisk where deviceID="C:" -> win32_diskpartition -> win32_diskdrive
            string systemDrive = Environment.GetFolderPath(Environment.SpecialFolder.System).Substring(0, 2);

            using (ManagementObjectSearcher logicalDisks = new ManagementObjectSearcher("SELECT * FROM Win32_LogicalDisk where DeviceId = '" + systemDrive + "'"))
            {
                foreach (ManagementObject systemDriveLogical in logicalDisks.Get())
                {
                    foreach (ManagementObject diskPartition in systemDriveLogical.GetRelated("Win32_DiskPartition"))
                    {
                        using (ManagementObjectCollection physicalDisks = diskPartition.GetRelated("Win32_DiskDrive"))
                        {
                            foreach (ManagementObject physicalDisk in physicalDisks)
                            {
                                return physicalDisk["SerialNumber"] as string;
                            }
                        }
                    }
                }
            }

            return null;
        }
    }
}
