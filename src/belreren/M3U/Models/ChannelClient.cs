using System.Collections.Generic;
using System.Threading.Tasks;
using libmpv.Json;

namespace belreren.M3U.Models
{
    /// <summary>
    /// A server with user name and password: its player_api.php checks the account, its
    /// get.php gives the M3U playlist.
    /// </summary>
    public class ChannelClient
    {
        private List<M3UEntry> entries = new List<M3UEntry>();

        /// <summary>
        /// True when the server answers user_info.auth 1.
        /// </summary>
        public async Task<bool> CheckAccountAsync(string apiUrl)
        {
            var reply = JsonParser.FromJson<ApiReply>(await PortalApi.Http.GetStringAsync(apiUrl));
            return reply?.user_info != null && reply.user_info.auth == 1;
        }

        /// <summary>
        /// Downloads the playlist, parses it into the entries that GetEntries() returns, and returns its
        /// text.
        /// </summary>
        public async Task<string> DownloadPlaylistAsync(string playlistUrl)
        {
            var text = await PortalApi.Http.GetStringAsync(playlistUrl);
            entries = M3UPlaylist.Parse(text).Entries;
            return text;
        }

        public List<M3UEntry> GetEntries() => entries;

        private class ApiReply
        {
            public UserInfo user_info { get; set; }
        }

        private class UserInfo
        {
            public int auth { get; set; }
        }
    }
}
