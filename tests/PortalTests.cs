using System;
using System.Linq;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using belreren.M3U.Models;
using Xunit;

public class PortalTests : IDisposable
{
    private const string Mac = "00:1A:79:12:34:56";

    private readonly FakeServer server;

    private int handshakes;

    public PortalTests()
    {
        server = new FakeServer(Answer);
    }

    public void Dispose() => server.Dispose();

    /// <summary>
    /// use_http_tmp_link comes as the string "1" but must be read as the number 1, and cmd keeps
    /// its "ffrt " prefix.
    /// </summary>
    private static string Channel(int number) => "{\"id\":\"" + number + "\",\"name\":\"Channel " + number + "\",\"cmd\":\"ffrt http://localhost/ch/" + number + "\",\"use_http_tmp_link\":\"1\"}";

    /// <summary>
    /// A portal that serves only load.php with the MAC cookie, and that takes only the token of
    /// its newest handshake.
    /// </summary>
    private string Answer(HttpListenerRequest request)
    {
        var query = request.QueryString;
        // Anything but load.php with JsHttpRequest=1-xml and the percent-encoded MAC cookie gets a
        // 404, so a base of ".../c/" must lead the client to "/server/load.php".
        if (request.Url.AbsolutePath != "/server/load.php" || query["JsHttpRequest"] != "1-xml" || request.Headers["Cookie"]?.Contains("mac=00%3A1A%3A79%3A12%3A34%3A56") != true)
        {
            return null;
        }
        if (query["action"] == "handshake")
        {
            // Each handshake counts up: the first login gets T1, the next handshake T2.
            return "{\"js\":{\"token\":\"T" + Interlocked.Increment(ref handshakes) + "\"}}";
        }
        // Only the newest token passes; older ones get a plain-text body, not JSON, which the
        // client must turn into an empty result.
        if (request.Headers["Authorization"] != "Bearer T" + handshakes)
        {
            return "Authorization failed.";
        }
        switch (query["action"])
        {
            case "get_profile":
                return "{\"js\":{\"id\":12,\"msg\":\"Your subscription ends soon\"}}";
            case "get_genres":
                return "{\"js\":[{\"id\":\"*\",\"title\":\"All\"},{\"id\":\"5\",\"title\":\"News\"}]}";
            case "get_categories":
                return "{\"js\":[{\"id\":\"7\",\"title\":\"Movies\"}]}";
            case "get_all_channels":
                return "{\"js\":{\"total_items\":1,\"data\":[" + Channel(9) + "]}}";
            case "get_ordered_list":
                // Three channels of genre 5, two to a page.
                var page = query["genre"] == "5" ? int.Parse(query["p"]) : 0;
                var data = page == 1 ? Channel(1) + "," + Channel(2) : page == 2 ? Channel(3) : "";
                return "{\"js\":{\"total_items\":\"3\",\"max_page_items\":2,\"data\":[" + data + "]}}";
            case "create_link":
                // Only channel 1 gets a link; any other cmd gives an empty cmd, which
                // CreateLinkAsync must turn into null.
                return query["cmd"] == "ffrt http://localhost/ch/1" ? "{\"js\":{\"id\":\"1\",\"cmd\":\"ffmpeg http://stream.test/1.ts\"}}" : "{\"js\":{\"cmd\":\"\"}}";
            case "get_short_epg":
                // start_timestamp is a string and stop_timestamp a number; both must be read as
                // long.
                return "{\"js\":[{\"name\":\"News at nine\",\"descr\":\"Headlines\",\"start_timestamp\":\"100\",\"stop_timestamp\":200}]}";
        }
        return null;
    }

    private Task<PortalResponse> Login()
    {
        var deviceId = MacTokens.DeviceId(Mac);
        return PortalApi.LoginAsync(server.Address + "c/", Mac, new PortalRequest(deviceId, "", MacTokens.DeviceId2(Mac), "", MacTokens.SerialNumber(Mac, deviceId)));
    }

    [Fact]
    public async Task LoginGivesTokenGenresCategoriesAndNotice()
    {
        var result = await Login();

        Assert.Equal("T1", result.GetText());
        Assert.Equal(new[] { "All", "News" }, result.GetItems().Cast<StbGenre>().Select(x => x.title));
        Assert.Equal("7", Assert.Single(result.GetCategories().Cast<StbCategory>()).id);
        Assert.Equal("Your subscription ends soon", result.GetContent());
        Assert.NotEqual('P', result.GetKind());
        var profileCall = server.Requests.Single(x => x.Contains("action=get_profile"));
        Assert.Contains("device_id=" + MacTokens.DeviceId(Mac), profileCall);
        // The expected values are recomputed from the MAC with the same MacTokens calls that Login
        // uses.
        Assert.Contains("sn=" + MacTokens.SerialNumber(Mac, MacTokens.DeviceId(Mac)), profileCall);
        Assert.DoesNotContain("signature=", profileCall);
    }

    [Fact]
    public async Task LoginFailsWhenThePortalIsNotThere()
    {
        await Assert.ThrowsAnyAsync<Exception>(() => PortalApi.LoginAsync(server.Address + "elsewhere/", "00:00:00:00:00:00", new PortalRequest("", "", "", "", "")));
    }

    [Fact]
    public async Task ChannelsOfAGenreComeFromEveryPageAndAllChannelsFromOneCall()
    {
        var login = await Login();

        var genre = await PortalApi.GetGenreChannelsAsync(server.Address + "c/", "5", Mac, login.GetText(), login.GetProfile());
        // This base has no trailing slash yet must still reach load.php, and genre "*" fetches all
        // channels in one call, without paging.
        var all = await PortalApi.GetAllChannelsAsync(server.Address + "c", "*", Mac, login.GetText(), login.GetProfile());

        var entries = genre.GetItems().Cast<M3UEntry>().ToList();
        Assert.Equal(new[] { "Channel 1", "Channel 2", "Channel 3" }, entries.Select(x => x.Title));
        Assert.Equal(("1", "ffrt http://localhost/ch/1", 1, UrlKind.Live), (entries[0].Id, entries[0].Url, entries[0].UseHttpTmpLink, entries[0].UrlType));
        Assert.Equal("T1", genre.GetText());
        Assert.Equal("Channel 9", Assert.Single(all.GetItems().Cast<M3UEntry>()).Title);
    }

    [Fact]
    public async Task StaleTokenGivesNothingAndBlankTokenMakesANewHandshake()
    {
        var login = await Login();

        // T0 is never issued, so the portal refuses it; the result must be empty, and the count of
        // two profile calls below shows no new handshake was made.
        var stale = await PortalApi.GetGenreChannelsAsync(server.Address + "c/", "5", Mac, "T0", login.GetProfile());
        // A blank token makes a new handshake, giving T2, which the result must carry back.
        var fresh = await PortalApi.GetGenreChannelsAsync(server.Address + "c/", "5", Mac, "", login.GetProfile());

        Assert.Empty(stale.GetItems());
        Assert.Equal(3, fresh.GetItems().Count);
        Assert.Equal("T2", fresh.GetText());
        Assert.Equal(2, server.Requests.Count(x => x.Contains("action=get_profile") && x.Contains("device_id=")));
    }

    [Fact]
    public async Task StreamLinkComesWithoutPlayerPrefixAndWithTheGuide()
    {
        var login = await Login();

        var live = await PortalApi.CreateLinkAsync(server.Address + "c/", UrlKind.Live, Mac, "ffrt http://localhost/ch/1", "1", login.GetText(), login.GetProfile());
        var none = await PortalApi.CreateLinkAsync(server.Address + "c/", UrlKind.Live, Mac, "ffrt http://localhost/ch/2", "2", login.GetText(), login.GetProfile());

        // The "ffmpeg " prefix from create_link must be stripped from the returned link.
        Assert.Equal(("http://stream.test/1.ts", "T1"), (live.Link, live.Token));
        var programme = Assert.Single(live.Epg);
        Assert.Equal(("News at nine", 100L, 200L), (programme.name, programme.start_timestamp, programme.stop_timestamp));
        Assert.Null(none);
    }
}
