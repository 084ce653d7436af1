// Part of the stand-in for the Unity engine: facts about this machine. There is no graphics device.
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Text;

namespace UnityEngine
{
    public static class SystemInfo
    {
        // Stable per machine: a SHA-1 of the machine name, as 40 hex digits.
        public static string deviceUniqueIdentifier
        {
            get
            {
                using (SHA1 sha = SHA1.Create())
                {
                    byte[] hash = sha.ComputeHash(Encoding.UTF8.GetBytes(Environment.MachineName));
                    StringBuilder sb = new StringBuilder();
                    foreach (byte b in hash) sb.Append(b.ToString("x2"));
                    return sb.ToString();
                }
            }
        }

        public static string deviceName
        {
            get { return Environment.MachineName; }
        }

        // The board's product name where the system tells it, otherwise the processor architecture.
        public static string deviceModel
        {
            get
            {
                const string dmi = "/sys/class/dmi/id/product_name";
                if (File.Exists(dmi))
                {
                    string model = File.ReadAllText(dmi).Trim();
                    if (model.Length > 0) return model;
                }
                return RuntimeInformation.OSArchitecture.ToString();
            }
        }

        public static DeviceType deviceType
        {
            get { return DeviceType.Desktop; }
        }

        public static string operatingSystem
        {
            get { return RuntimeInformation.OSDescription; }
        }

        // In megabytes.
        public static int systemMemorySize
        {
            get { return (int)(GC.GetGCMemoryInfo().TotalAvailableMemoryBytes / (1024 * 1024)); }
        }

        public static string graphicsDeviceName
        {
            get { return "Null Device"; }
        }

        public static int graphicsMemorySize
        {
            get { return 0; }
        }

        public static bool supportsImageEffects
        {
            get { return false; }
        }
    }
}
