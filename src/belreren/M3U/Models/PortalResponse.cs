using System.Collections;

namespace belreren.M3U.Models
{
    /// <summary>
    /// The result of opening an account or loading a list: a text (the token or a message), the
    /// items, the video categories, the content (a notice or message, or the playlist text),
    /// the kind ('P' for a playlist from a server with user name) and the portal profile.
    /// </summary>
    public class PortalResponse
    {
        private string text;
        private readonly IList items;
        private readonly IList vodCategories;
        private readonly string content;
        private readonly char kind;
        private readonly ProfileInfo profile;

        public PortalResponse(string text, IList items, IList vodCategories, string content, char kind, ProfileInfo profile)
        {
            this.text = text;
            this.items = items;
            this.vodCategories = vodCategories;
            this.content = content;
            this.kind = kind;
            this.profile = profile;
        }

        public string GetText() => text;

        public void SetText(string value) => text = value;

        public IList GetItems() => items;

        public IList GetCategories() => vodCategories;

        public string GetContent() => content;

        public char GetKind() => kind;

        public ProfileInfo GetProfile() => profile;
    }
}
