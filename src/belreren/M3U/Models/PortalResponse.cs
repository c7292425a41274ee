global using PlaylistResult = belreren.M3U.Models.PortalResponse;

using System.Collections;

namespace belreren.M3U.Models
{
    /// <summary>
    /// The result of opening an account or loading a list: a text (the token or a message), the
    /// items, the video categories, the content (a notice or message, or the playlist text),
    /// the type ('P' for a playlist from a server with user name) and the portal profile.
    /// </summary>
    public class PortalResponse
    {
        private string text;
        private readonly IList items;
        private readonly IList vodCategories;
        private readonly string content;
        private readonly char type;
        private readonly ProfileInfo profile;

        public PortalResponse(string text, IList items, IList vodCategories, string content, char type, ProfileInfo profile)
        {
            this.text = text;
            this.items = items;
            this.vodCategories = vodCategories;
            this.content = content;
            this.type = type;
            this.profile = profile;
        }

        public string aez() => text;

        public void aez(string value) => text = value;

        public IList bqa() => items;

        public IList afa() => vodCategories;

        public string bqd() => content;

        public char bqb() => type;

        public ProfileInfo bqc() => profile;
    }
}
