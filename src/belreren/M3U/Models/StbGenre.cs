namespace belreren.M3U.Models
{
    /// <summary>
    /// A live genre of a portal, under the portal's JSON names.
    /// </summary>
    public class StbGenre
    {
        public string id { get; set; }

        public string title { get; set; }
    }

    /// <summary>
    /// A video category of a portal, under the portal's JSON names.
    /// </summary>
    public class StbCategory
    {
        public string id { get; set; }

        public string title { get; set; }
    }
}
