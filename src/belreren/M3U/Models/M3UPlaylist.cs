using System;
using System.Collections.Generic;
using System.IO;

namespace belreren.M3U.Models
{
    /// <summary>
    /// The entries of a playlist. Parse reads the M3U text that servers give and playlist files
    /// hold.
    /// </summary>
    public class M3UPlaylist
    {
        public List<M3UEntry> Entries { get; } = new List<M3UEntry>();

        /// <summary>
        /// Each #EXTINF line gives the title (after its first comma outside quotes) and the
        /// tvg-id of the address on the next line that is not a comment; an address with no
        /// #EXTINF line before it takes the address as its title.
        /// </summary>
        public static M3UPlaylist Parse(string text)
        {
            var playlist = new M3UPlaylist();
            M3UEntry pending = null;
            using (var reader = new StringReader(text ?? TextHelper.Empty))
            {
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    line = line.Trim();
                    if (line.StartsWith("#EXTINF", StringComparison.OrdinalIgnoreCase))
                    {
                        pending = new M3UEntry { Title = Title(line), Id = Attribute(line, "tvg-id") };
                    }
                    else if (line.Length > 0 && !line.StartsWith("#"))
                    {
                        var entry = pending ?? new M3UEntry { Title = line };
                        entry.Url = line;
                        playlist.Entries.Add(entry);
                        pending = null;
                    }
                }
            }
            return playlist;
        }

        private static string Title(string line)
        {
            var quoted = false;
            for (var i = 0; i < line.Length; i++)
            {
                if (line[i] == '"')
                {
                    quoted = !quoted;
                }
                else if (line[i] == ',' && !quoted)
                {
                    return line.Substring(i + 1).Trim();
                }
            }
            return TextHelper.Empty;
        }

        private static string Attribute(string line, string name)
        {
            var start = line.IndexOf(name + "=\"", StringComparison.OrdinalIgnoreCase);
            if (start < 0)
            {
                return null;
            }
            start += name.Length + 2;
            var end = line.IndexOf('"', start);
            return end < 0 ? null : line.Substring(start, end - start);
        }
    }
}
