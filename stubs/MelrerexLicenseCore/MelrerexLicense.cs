// Stand-in for the suite's licence library, which is not part of this project and no registry
// serves. It holds only the member this library calls.
using System;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Text;

namespace MelrerexLicenseCore
{
    public static class MelrerexLicense
    {
        /// <summary>
        /// Identifies this machine: a hash of its name, platform, architecture and processor
        /// count, the same on every call on one machine.
        /// </summary>
        public static string GetDeviceId()
        {
            string facts = $"{Environment.MachineName}|{Environment.OSVersion.Platform}|{RuntimeInformation.OSArchitecture}|{Environment.ProcessorCount}";
            byte[] hash = SHA256.HashData(Encoding.UTF8.GetBytes(facts));
            return Convert.ToHexString(hash, 0, 8);
        }
    }
}
