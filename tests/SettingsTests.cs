using System.IO;
using belreren.Config;
using libmpv.Json;
using Xunit;

public class SettingsTests
{
    private static SettingsMng Load()
    {
        var settings = new SettingsMng();
        settings.LoadConfig();
        return settings;
    }

    private static void AssertDefaults(SettingsItem item)
    {
        Assert.Equal(50.0, item.Volume);
        Assert.Equal(200.0, item.AccountSize);
        Assert.Equal(60, item.NetworkTimeout);
        Assert.Equal(250.0, item.PlaylistWidth);
        Assert.True(item.AutoUpdate);
        Assert.Equal(StringTable.afk(1089888272), item.UserAgent);
        Assert.Equal("", item.HeaderFields);
        Assert.EndsWith(StringTable.afk(1089888403), item.RecordingLocation);
    }

    [Fact]
    public void FirstLoadWritesTheDefaultsToTheFile()
    {
        TestHome.UseFresh();
        var settings = Load();

        AssertDefaults(settings.Instance);
        AssertDefaults(JsonParser.FromJson<SettingsItem>(File.ReadAllText(settings.FilePath)));
    }

    [Fact]
    public void OutOfRangeValuesArePutBack()
    {
        TestHome.UseFresh();
        // FilePath is known from a new SettingsMng before LoadConfig runs, so the file can be
        // written first.
        var path = new SettingsMng().FilePath;
        // Volume 120, AccountSize 99, NetworkTimeout 0 and PlaylistWidth 150 are out of range and
        // reset to defaults, while Width 10 is kept; blank, empty and null paths or agent are
        // replaced.
        File.WriteAllText(path, JsonWriter.ToJson(new SettingsItem
        {
            Volume = 120, AccountSize = 99, NetworkTimeout = 0, PlaylistWidth = 150, Width = 10,
            UserAgent = " ", RecordingLocation = "", SnapshotsLocation = null
        }));
        var item = Load().Instance;

        Assert.Equal(50.0, item.Volume);
        Assert.Equal(200.0, item.AccountSize);
        Assert.Equal(60, item.NetworkTimeout);
        Assert.Equal(250.0, item.PlaylistWidth);
        Assert.Equal(10.0, item.Width);
        Assert.Equal(StringTable.afk(1089888272), item.UserAgent);
        Assert.EndsWith(StringTable.afk(1089888403), item.RecordingLocation);
        Assert.EndsWith(StringTable.afk(1089888414), item.SnapshotsLocation);

        // These set the bounds: Volume 0 is reset, AccountSize 100 is kept where 99 was reset, and
        // PlaylistWidth 151 is kept where 150 was reset.
        File.WriteAllText(path, JsonWriter.ToJson(new SettingsItem { Volume = 0, AccountSize = 100, PlaylistWidth = 151 }));
        item = Load().Instance;

        Assert.Equal(50.0, item.Volume);
        Assert.Equal(100.0, item.AccountSize);
        Assert.Equal(151.0, item.PlaylistWidth);
    }

    [Fact]
    public void EmptyFileGivesTheDefaults()
    {
        TestHome.UseFresh();
        var path = new SettingsMng().FilePath;
        // An empty file is treated as missing: defaults are loaded and written back, so the file
        // is no longer empty.
        File.WriteAllText(path, "");

        AssertDefaults(Load().Instance);
        Assert.NotEqual(0, new FileInfo(path).Length);
    }

    [Fact]
    public void SavedSettingsAreReadBack()
    {
        TestHome.UseFresh();
        var settings = Load();
        settings.Instance.Volume = 75;
        settings.Instance.Referrer = "http://referrer.test/";
        settings.Instance.SortType = 2;
        settings.SaveConfig();

        var item = Load().Instance;
        Assert.Equal(75.0, item.Volume);
        Assert.Equal("http://referrer.test/", item.Referrer);
        Assert.Equal(2, item.SortType);
    }
}
