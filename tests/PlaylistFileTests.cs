using System.IO;
using System.Linq;
using System.Threading.Tasks;
using belreren.M3U.Models;
using Xunit;

public class PlaylistFileTests
{
    private static async Task<(bool, AuthChecker)> LoadFile(string extension, string text)
    {
        var path = Path.Combine(TestHome.UseFresh(), "list" + extension);
        File.WriteAllText(path, text);
        var checker = new AuthChecker();
        return (await checker.LoadFileAsync(path), checker);
    }

    [Fact]
    public async Task M3uAndXspfFilesLoadTheirEntries()
    {
        // The second URL has no EXTINF line, so its title is expected to be the URL itself.
        var (m3uLoaded, m3u) = await LoadFile(".m3u", "#EXTM3U\n#EXTINF:-1,One\nhttp://a.test/1\nhttp://a.test/2\n");
        // A track without a title takes its location as title; a track without a location is
        // dropped.
        var (xspfLoaded, xspf) = await LoadFile(".xspf",
            "<?xml version=\"1.0\"?><playlist version=\"1\" xmlns=\"http://xspf.org/ns/0/\"><trackList>" +
            "<track><title>Radio</title><location>http://b.test/radio</location></track>" +
            "<track><location>http://b.test/untitled</location></track><track><title>No location</title></track>" +
            "</trackList></playlist>");

        Assert.True(m3uLoaded);
        Assert.Equal(new[] { ("One", "http://a.test/1"), ("http://a.test/2", "http://a.test/2") }, m3u.LoadedPlaylist.Entries.Select(x => (x.Title, x.Url)));
        Assert.True(xspfLoaded);
        Assert.Equal(new[] { ("Radio", "http://b.test/radio"), ("http://b.test/untitled", "http://b.test/untitled") }, xspf.LoadedPlaylist.Entries.Select(x => (x.Title, x.Url)));
    }

    [Fact]
    public async Task FileWithNoEntriesGivesFalse()
    {
        // An EXTINF with no URL after it makes no entry; with no entries the load gives false, yet
        // LoadedPlaylist is still set and empty.
        var (loaded, checker) = await LoadFile(".m3u", "#EXTM3U\n#EXTINF:-1,Lost\n");

        Assert.False(loaded);
        Assert.Empty(checker.LoadedPlaylist.Entries);
    }
}
