using System.Security.Cryptography;
using System.Text;

namespace belreren.M3U.Models
{
    /// <summary>
    /// The ids that a portal's profile call asks for, derived from the MAC address, so that the
    /// same MAC always gives the same ids.
    /// </summary>
    public static class MacTokens
    {
        /// <summary>
        /// The device id: the SHA-256 of the upper-case MAC, as upper-case hex.
        /// </summary>
        public static string DeviceId(string mac)
        {
            using (var sha = SHA256.Create())
            {
                return Hex(sha.ComputeHash(Encoding.UTF8.GetBytes(mac.Trim().ToUpperInvariant())));
            }
        }

        /// <summary>
        /// The second device id: the SHA-256 of the device id, as upper-case hex.
        /// </summary>
        public static string DeviceId2(string mac)
        {
            using (var sha = SHA256.Create())
            {
                return Hex(sha.ComputeHash(Encoding.UTF8.GetBytes(DeviceId(mac))));
            }
        }

        /// <summary>
        /// The serial number: the first 13 upper-case hex digits of the MD5 of MAC and device id.
        /// </summary>
        public static string SerialNumber(string mac, string deviceId)
        {
            using (var md5 = MD5.Create())
            {
                return Hex(md5.ComputeHash(Encoding.UTF8.GetBytes(mac.Trim().ToUpperInvariant() + deviceId))).Substring(0, 13);
            }
        }

        private static string Hex(byte[] bytes)
        {
            var builder = new StringBuilder(bytes.Length * 2);
            foreach (var b in bytes)
            {
                builder.Append(b.ToString("X2"));
            }
            return builder.ToString();
        }
    }
}
