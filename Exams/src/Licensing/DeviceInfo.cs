/*
 * Collects hardware identifiers through WMI queries, along with the machine name and the volume
 * GUID of the drive that holds the running assembly, and derives a device ID from some of them.
 * ReadDevice gathers the values and passes them to the constructor, which computes ID at once from
 * the stored fields. Only Serial, Board, Processor, Brand and Model feed the ID; Machine and
 * CDrive are kept but do not change it.
 */
using System;
using System.Management;
using System.Text;

using System.Reflection;
using System.Security.Cryptography;

namespace Exams.Licensing
{
    internal class DeviceInfo
    {
        string BASE_16 = "0123456789ABCDEF";

        internal string Serial { get; }
        internal string Board { get; }
        internal string Processor { get; }
        internal string Brand { get; }
        internal string Model { get; }
        public string Machine { get; }
        internal string CDrive { get; }
        internal string ID { get; set; }

        public static DeviceInfo ReadDevice()
        {
            string serial = GetDeviceItem("Win32_BaseBoard", "SerialNumber");
            // A fixed literal, so this part of the ID input is the same on every machine.
            string board = "Base Board";
            string processor = GetDeviceItem("Win32_Processor", "ProcessorId");
            string brand = GetDeviceItem("Win32_ComputerSystem", "Manufacturer");
            string model = GetDeviceItem("Win32_ComputerSystem", "Model");
            string machineName = Environment.MachineName;
            string cdrive = GetDriveID(Assembly.GetExecutingAssembly().Location);

            return new DeviceInfo(brand, machineName, processor, board, model, cdrive, serial);
        }

        public DeviceInfo(string brand, string machine, string processor, string board, string model, string drive, string serial)
        {
            this.Brand = brand;
            this.Machine = machine;
            this.Processor = processor;
            this.Board = board;
            this.Model = model;
            this.CDrive = drive;
            this.Serial = serial;
            this.ID = computeID();
        }

        /// <summary>
        /// Hashes the UTF-8 bytes of the concatenated fields with MD5 and writes each of the 16
        /// bytes as two uppercase hex digits, high nibble first, giving 32 characters; for example,
        /// the byte 0x3C becomes "3C".
        /// </summary>
        private string computeID()
        {
            string deviceItems = this.Serial + this.Board + this.Processor + this.Brand + this.Model;

            using (MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider())
            {
                byte[] hashedBytes = md5.ComputeHash(Encoding.UTF8.GetBytes(deviceItems));
                StringBuilder hashString = new StringBuilder();
                for (int i = 0; i < hashedBytes.Length; i++)
                {
                    hashString.Append(BASE_16[hashedBytes[i] >> 4]);
                    hashString.Append(BASE_16[hashedBytes[i] & 0x0F]);
                }
                return hashString.ToString();
            }
        }

        /// <summary>
        /// Joins the property across every instance the query returns, so two processors with IDs A
        /// and B give "AB"; a null property adds nothing, and the result is null only when the
        /// query returns no instance.
        /// </summary>
        private static string GetDeviceItem(string @object, string property)
        {
            ManagementObjectSearcher mObject = new ManagementObjectSearcher("Select * From " + @object);
            string result = null;

            foreach (ManagementObject obj in mObject.Get())
            {
                result += obj[property]?.ToString();
            }

            return result;
        }

        /// <summary>
        /// Takes the first two characters of the path, such as "C:", finds the volume with that
        /// drive letter ignoring case, and returns the text between the braces of its DeviceID; it
        /// returns null when no volume matches.
        /// </summary>
        private static string GetDriveID(string fullPath)
        {
            string drive = null;
            if (fullPath.Length > 2)
            {
                drive = fullPath.Substring(0, 2);
            }

            using (var searcher = new ManagementObjectSearcher("SELECT * FROM Win32_Volume"))
            {
                foreach (ManagementObject vi in searcher.Get())
                {
                    string letter = vi["DriveLetter"] as string;
                    if (letter != null && letter.ToLower() == drive.ToLower())
                    {
                        string deviceId = vi["DeviceID"] as string;
                        int startPos = deviceId.IndexOf("{");
                        int endPos = deviceId.IndexOf("}");
                        return deviceId.Substring(startPos + 1, endPos - startPos - 1);
                    }
                }
            }
            return null;
        }
    }
}
