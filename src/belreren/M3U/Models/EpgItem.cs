namespace belreren.M3U.Models
{
    /// <summary>
    /// One programme of a channel's guide, under the portal's JSON names; the timestamps are Unix
    /// seconds.
    /// </summary>
    public class EpgItem
    {
        public string name { get; set; }

        public string descr { get; set; }

        public long start_timestamp { get; set; }

        public long stop_timestamp { get; set; }
    }
}
