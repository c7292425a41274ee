using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using libmpv.Json;

namespace belreren.M3U.Models
{
    /// <summary>
    /// The MAC-portal protocol: every call goes to server/load.php beside the portal address as
    /// the user typed it, with the MAC in a cookie and, after the handshake, the token as a
    /// bearer; the answer stands under "js".
    /// </summary>
    public static class PortalApi
    {
        internal static readonly HttpClient Http = new HttpClient(new HttpClientHandler { UseCookies = false });

        private const string StbUserAgent = "Mozilla/5.0 (QtEmbedded; U; Linux; C) AppleWebKit/533.3 (KHTML, like Gecko) MAG200 stbapp ver: 2 rev: 250 Safari/533.3";

        /// <summary>
        /// Logs in: handshake for a token, the profile, the live genres and the video categories.
        /// The text is the token and the content the portal's notice.
        /// </summary>
        public static async Task<PortalResponse> LoginAsync(string address, string mac, PortalRequest request)
        {
            var profile = new ProfileInfo { Request = request };
            var token = await Handshake(address, mac, profile);
            var genres = await Get<List<StbGenre>>(address, mac, token, "type=itv&action=get_genres") ?? new List<StbGenre>();
            var categories = await Get<List<StbCategory>>(address, mac, token, "type=vod&action=get_categories") ?? new List<StbCategory>();
            return new PortalResponse(token, genres, categories, profile.msg, 'S', profile);
        }

        /// <summary>
        /// All live channels.
        /// </summary>
        public static Task<PortalResponse> GetAllChannelsAsync(string address, string genreId, string mac, string token, ProfileInfo profile)
        {
            return Entries(address, mac, token, profile, async used => Map((await Get<StbPage>(address, mac, used, "type=itv&action=get_all_channels"))?.data, UrlKind.Live));
        }

        /// <summary>
        /// The live channels of a genre, from every page.
        /// </summary>
        public static Task<PortalResponse> GetGenreChannelsAsync(string address, string genreId, string mac, string token, ProfileInfo profile)
        {
            return Entries(address, mac, token, profile, used => Pages(address, mac, used, "type=itv&action=get_ordered_list&genre=" + Uri.EscapeDataString(genreId), UrlKind.Live));
        }

        /// <summary>
        /// The videos of a category, from every page.
        /// </summary>
        public static Task<PortalResponse> GetCategoryVideosAsync(string address, string categoryId, string mac, string token, ProfileInfo profile)
        {
            return Entries(address, mac, token, profile, used => Pages(address, mac, used, "type=vod&action=get_ordered_list&category=" + Uri.EscapeDataString(categoryId), UrlKind.Vod));
        }

        /// <summary>
        /// Asks for the stream link of a channel or video command, with the short programme guide
        /// of a live channel. Null when the portal gives no link, so the caller can try again
        /// with a blank token, which makes a fresh handshake first.
        /// </summary>
        public static async Task<PlayEntry> CreateLinkAsync(string address, UrlKind kind, string mac, string cmd, string id, string token, ProfileInfo profile)
        {
            try
            {
                if (TextHelper.IsBlank(token))
                {
                    token = await Handshake(address, mac, profile);
                }
                var type = kind == UrlKind.Live ? "itv" : "vod";
                var answer = await Get<StbItem>(address, mac, token, "type=" + type + "&action=create_link&cmd=" + Uri.EscapeDataString(cmd));
                // The command starts with the player's name, such as "ffmpeg ", before the address.
                var link = TextHelper.TrimOrEmpty(answer?.cmd);
                link = link.Substring(link.IndexOf(' ') + 1).Trim();
                if (TextHelper.IsBlank(link))
                {
                    return null;
                }
                var epg = kind == UrlKind.Live ? await Get<List<EpgItem>>(address, mac, token, "type=itv&action=get_short_epg&ch_id=" + Uri.EscapeDataString(id)) : null;
                return new PlayEntry { Link = link, Token = token, Epg = epg };
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Loads a list with the token, after a fresh handshake when it is blank. As at the login,
        /// the text is the token used; a failure, such as an expired token, gives no items and its
        /// message as the content.
        /// </summary>
        private static async Task<PortalResponse> Entries(string address, string mac, string token, ProfileInfo profile, Func<string, Task<List<M3UEntry>>> load)
        {
            var items = new List<M3UEntry>();
            var message = TextHelper.Empty;
            try
            {
                if (TextHelper.IsBlank(token))
                {
                    token = await Handshake(address, mac, profile);
                }
                items = await load(token);
            }
            catch (Exception ex)
            {
                message = ex.Message;
            }
            return new PortalResponse(token, items, new List<StbCategory>(), message, 'S', profile);
        }

        private static async Task<List<M3UEntry>> Pages(string address, string mac, string token, string query, UrlKind kind)
        {
            var entries = new List<M3UEntry>();
            for (var page = 1; ; page++)
            {
                var answer = await Get<StbPage>(address, mac, token, query + "&p=" + page);
                if (answer?.data == null || answer.data.Count == 0)
                {
                    return entries;
                }
                entries.AddRange(Map(answer.data, kind));
                if (entries.Count >= answer.total_items)
                {
                    return entries;
                }
            }
        }

        private static List<M3UEntry> Map(List<StbItem> items, UrlKind kind)
        {
            return (items ?? new List<StbItem>()).Select(x => new M3UEntry { Title = x.name, Url = x.cmd, Id = x.id, UseHttpTmpLink = x.use_http_tmp_link, UrlType = kind }).ToList();
        }

        /// <summary>
        /// Gets a token, then sends the profile call with the device ids of the profile's request
        /// and keeps the portal's notice in the profile.
        /// </summary>
        private static async Task<string> Handshake(string address, string mac, ProfileInfo profile)
        {
            var token = (await Get<StbToken>(address, mac, null, "type=stb&action=handshake&token="))?.token;
            if (TextHelper.IsBlank(token))
            {
                throw new InvalidOperationException("The portal gave no token.");
            }
            var query = new StringBuilder("type=stb&action=get_profile&hd=1&stb_type=MAG250");
            var request = profile?.Request;
            if (request != null)
            {
                AddValue(query, "sn", request.SerialNumber);
                AddValue(query, "device_id", request.DeviceId);
                AddValue(query, "device_id2", request.DeviceId2);
                AddValue(query, "signature", request.Signature);
                AddValue(query, "hw_version", request.HwVersion);
            }
            var answered = await Get<ProfileInfo>(address, mac, token, query.ToString());
            if (profile != null)
            {
                profile.msg = answered?.msg;
            }
            return token;
        }

        private static void AddValue(StringBuilder query, string name, string value)
        {
            if (!TextHelper.IsBlank(value))
            {
                query.Append('&').Append(name).Append('=').Append(Uri.EscapeDataString(value));
            }
        }

        private static async Task<T> Get<T>(string address, string mac, string token, string query)
        {
            var root = address.Trim().TrimEnd('/');
            if (root.EndsWith("/c", StringComparison.OrdinalIgnoreCase))
            {
                root = root.Substring(0, root.Length - 2);
            }
            using (var request = new HttpRequestMessage(HttpMethod.Get, root + "/server/load.php?" + query + "&JsHttpRequest=1-xml"))
            {
                request.Headers.TryAddWithoutValidation("User-Agent", StbUserAgent);
                request.Headers.TryAddWithoutValidation("Cookie", "mac=" + Uri.EscapeDataString(mac) + "; stb_lang=en; timezone=UTC");
                if (!TextHelper.IsBlank(token))
                {
                    request.Headers.TryAddWithoutValidation("Authorization", "Bearer " + token);
                }
                using (var response = await Http.SendAsync(request))
                {
                    response.EnsureSuccessStatusCode();
                    var reply = JsonParser.FromJson<StbReply<T>>(await response.Content.ReadAsStringAsync());
                    return reply == null ? default(T) : reply.js;
                }
            }
        }

        private class StbReply<T>
        {
            public T js { get; set; }
        }

        private class StbToken
        {
            public string token { get; set; }
        }

        private class StbItem
        {
            public string id { get; set; }

            public string name { get; set; }

            public string cmd { get; set; }

            public int use_http_tmp_link { get; set; }
        }

        private class StbPage
        {
            public int total_items { get; set; }

            public List<StbItem> data { get; set; }
        }
    }
}
