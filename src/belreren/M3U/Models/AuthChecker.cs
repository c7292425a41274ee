using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Xml.Linq;

namespace belreren.M3U.Models
{
    /// <summary>
    /// Loads a playlist file dropped on the player: M3U, or XSPF.
    /// </summary>
    public class AuthChecker
    {
        public M3UPlaylist LoadedPlaylist { get; private set; } = new M3UPlaylist();

        /// <summary>
        /// True when the file holds entries.
        /// </summary>
        public async Task<bool> LoadFileAsync(string fileName)
        {
            var text = await Task.Run(() => File.ReadAllText(fileName));
            LoadedPlaylist = string.Equals(Path.GetExtension(fileName), ".xspf", StringComparison.OrdinalIgnoreCase) ? ParseXspf(text) : M3UPlaylist.Parse(text);
            return LoadedPlaylist.Entries.Count > 0;
        }

        /// <summary>
        /// Each track with a location gives an entry, titled by its title or else its location.
        /// </summary>
        private static M3UPlaylist ParseXspf(string text)
        {
            var playlist = new M3UPlaylist();
            foreach (var track in XDocument.Parse(text).Descendants().Where(x => x.Name.LocalName == "track"))
            {
                var location = Child(track, "location");
                if (!TextHelper.IsBlank(location))
                {
                    var title = Child(track, "title");
                    playlist.Entries.Add(new M3UEntry { Title = TextHelper.IsBlank(title) ? location : title, Url = location });
                }
            }
            return playlist;
        }

        private static string Child(XElement track, string name)
        {
            return track.Elements().FirstOrDefault(x => x.Name.LocalName == name)?.Value.Trim();
        }
    }
}
