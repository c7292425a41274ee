using System.Collections.Generic;

namespace belreren.M3U.Models
{
    /// <summary>
    /// A stream link from a portal, the token it was asked with, and for a live channel its short
    /// programme guide.
    /// </summary>
    public class PlayEntry
    {
        public string Link { get; set; }

        public string Token { get; set; }

        public List<EpgItem> Epg { get; set; }
    }
}
