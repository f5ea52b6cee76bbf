using System;
using System.Security.Cryptography;
using System.Text;

namespace ObsaTra
{
    /// <summary>
    /// Identifies this machine to the licence server.
    /// </summary>
    public static class HardwareInfo
    {
        /// <summary>
        /// A machine id such as "1A2B-3C4D-5E6F-7A8B": the MD5 hash of the app code and what .NET
        /// reports of the machine (name, processor count, operating system), so one machine always
        /// gives the same id for one app.
        /// </summary>
        public static string GenerateUID(string appCode)
        {
            string machine = appCode + "|" + Environment.MachineName + "|" + Environment.ProcessorCount
                + "|" + Environment.OSVersion.VersionString + "|" + Environment.Is64BitOperatingSystem;
            using (var md5 = MD5.Create())
            {
                byte[] hash = md5.ComputeHash(Encoding.UTF8.GetBytes(machine));
                var id = new StringBuilder();
                for (int i = 0; i < 8; i++)
                {
                    if (i > 0 && i % 2 == 0) { id.Append('-'); }
                    id.Append(hash[i].ToString("X2"));
                }
                return id.ToString();
            }
        }
    }
}
