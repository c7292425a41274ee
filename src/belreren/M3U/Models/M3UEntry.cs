namespace belreren.M3U.Models
{
    public enum UrlKind
    {
        Live,
        Vod
    }

    /// <summary>
    /// One playable entry of a list: a playlist line or a portal's channel or video, whose Url is
    /// then the portal's command.
    /// </summary>
    public class M3UEntry
    {
        public string Title { get; set; }

        public string Url { get; set; }

        public string Id { get; set; }

        public int UseHttpTmpLink { get; set; }

        public UrlKind UrlType { get; set; }
    }
}
