namespace belreren.M3U.Models
{
    /// <summary>
    /// The device ids sent to a portal's profile call; a blank value is not sent.
    /// </summary>
    public class PortalRequest
    {
        public PortalRequest(string deviceId, string signature, string deviceId2, string hwVersion, string serialNumber)
        {
            DeviceId = deviceId;
            Signature = signature;
            DeviceId2 = deviceId2;
            HwVersion = hwVersion;
            SerialNumber = serialNumber;
        }

        public string DeviceId { get; }

        public string Signature { get; }

        public string DeviceId2 { get; }

        public string HwVersion { get; }

        public string SerialNumber { get; }
    }

    /// <summary>
    /// What a new handshake needs: the request the profile was asked with, and the profile the
    /// portal answered (its notice under the portal's JSON name).
    /// </summary>
    public class ProfileInfo
    {
        public PortalRequest Request { get; set; }

        public string msg { get; set; }
    }
}
