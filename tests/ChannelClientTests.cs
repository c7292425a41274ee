using System.Net;
using System.Threading.Tasks;
using belreren.M3U.Models;
using Xunit;

public class ChannelClientTests
{
    /// <summary>
    /// Mixed \n and \r\n endings, a blank line and commas inside group-title and the title: "Film,
    /// the second" must stay whole, so the title starts at the first comma outside quotes.
    /// </summary>
    private const string Playlist = "#EXTM3U\n#EXTINF:-1 tvg-id=\"news.one\" group-title=\"News, World\",News One\nhttp://server.test/live/1.ts\n\n#EXTINF:-1,Film, the second\r\nhttp://server.test/movie/2.mp4\n";

    private static string Answer(HttpListenerRequest request)
    {
        switch (request.Url.AbsolutePath)
        {
            case "/player_api.php":
                // "good" gives auth 1, "bad" auth 0, anything else a body with no user_info; only
                // auth 1 may count as valid.
                return request.QueryString["password"] == "good" ? "{\"user_info\":{\"auth\":1}}" : request.QueryString["password"] == "bad" ? "{\"user_info\":{\"auth\":0}}" : "{}";
            case "/get.php":
                return Playlist;
        }
        return null;
    }

    [Fact]
    public async Task ServerCheckIsTrueOnlyForAuthOne()
    {
        using var server = new FakeServer(Answer);
        var client = new ChannelClient();

        Assert.True(await client.CheckAccountAsync(server.Address + "player_api.php?username=u&password=good"));
        Assert.False(await client.CheckAccountAsync(server.Address + "player_api.php?username=u&password=bad"));
        Assert.False(await client.CheckAccountAsync(server.Address + "player_api.php?username=u&password=none"));
    }

    [Fact]
    public async Task PlaylistParsesIntoEntries()
    {
        using var server = new FakeServer(Answer);
        var client = new ChannelClient();

        Assert.Equal(Playlist, await client.DownloadPlaylistAsync(server.Address + "get.php?username=u&password=good"));

        // GetEntries takes no text, so it reads what the download above left in the client.
        var entries = client.GetEntries();
        Assert.Equal(2, entries.Count);
        Assert.Equal(("News One", "http://server.test/live/1.ts", "news.one"), (entries[0].Title, entries[0].Url, entries[0].Id));
        Assert.Equal(("Film, the second", "http://server.test/movie/2.mp4"), (entries[1].Title, entries[1].Url));
    }
}
