using System;
using System.Diagnostics;
using System.Net.Http;
using System.Threading.Tasks;
using belreren.M3U.Models;
using libmpv.Json;

namespace belreren.SVPweb
{
    /// <summary>
    /// The start's update check against the newest release at the program's repository.
    /// </summary>
    public static class Updater
    {
        private const string ReleaseAddress = "https://api.github.com/repos/DraneVia/belreRen/releases/latest";

        private static Task<Release> check;

        /// <summary>
        /// Starts the check; Update ends it.
        /// </summary>
        public static void CheckAndAutoUpdate()
        {
            check = FetchRelease();
        }

        /// <summary>
        /// Opens the release's page when it is newer than the running version. A failed check
        /// changes nothing.
        /// </summary>
        public static async Task Update()
        {
            try
            {
                var release = await (check ?? FetchRelease());
                var running = typeof(Updater).Assembly.GetName().Version;
                if (Version.TryParse(release?.tag_name?.TrimStart('v', 'V'), out var newest) && newest > running)
                {
                    Process.Start(new ProcessStartInfo(release.html_url) { UseShellExecute = true });
                }
            }
            catch (Exception)
            {
            }
            finally
            {
                check = null;
            }
        }

        private static async Task<Release> FetchRelease()
        {
            using (var request = new HttpRequestMessage(HttpMethod.Get, ReleaseAddress))
            {
                request.Headers.TryAddWithoutValidation("User-Agent", "update-check");
                using (var response = await PortalApi.Http.SendAsync(request))
                {
                    response.EnsureSuccessStatusCode();
                    return JsonParser.FromJson<Release>(await response.Content.ReadAsStringAsync());
                }
            }
        }

        private class Release
        {
            public string tag_name { get; set; }

            public string html_url { get; set; }
        }
    }
}
