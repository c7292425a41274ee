/*
 * Keeps one SettingsItem in memory and saves it as JSON in a file inside a folder under the user's
 * roaming application-data directory. The constructor only builds the folder and file paths, so
 * Instance stays null until LoadConfig runs. LoadConfig reads and parses the file and then resets
 * out-of-range values. If the file is missing, or parsing gives null, it builds a full default set
 * and writes it at once through SaveConfig. SaveConfig writes whatever object Instance currently
 * returns, so changes made through Instance last only if SaveConfig is called afterwards.
 */
using System;
using System.IO;
using libmpv.Json;

namespace belreren.Config
{
    /// <summary>
    /// Numeric and bool properties start with the same defaults LoadConfig sets explicitly; the
    /// string properties have no initializer and start null.
    /// </summary>
    public class SettingsItem
    {
        public double Width { get; set; } = 750.0;

        public double Height { get; set; } = 450.0;

        public bool UpdateOnStartup { get; set; } = false;

        public bool AutoUpdate { get; set; } = true;

        public int SortType { get; set; } = 0;

        public double AccountSize { get; set; } = 200.0;

        public bool AccountView { get; set; } = false;

        public double Volume { get; set; } = 50.0;

        public string UserAgent { get; set; }

        public double PlaylistWidth { get; set; } = 250.0;

        public string HeaderFields { get; set; }

        public string Referrer { get; set; }

        public int NetworkTimeout { get; set; } = 60;

        public string RecordingLocation { get; set; }

        public string SnapshotsLocation { get; set; }
    }

    /// <summary>
    /// Instance is null until the first LoadConfig call.
    /// </summary>
    public class SettingsMng
    {
        public SettingsMng()
        {
            // Resolved from the current user's ApplicationData folder, so each user gets a
            // separate settings file.
            RoamingDir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), StringTable.afk(1089890253));

            // Creating the folder here lets a later SaveConfig from LoadConfig write without
            // failing on a missing directory.
            if (!Directory.Exists(RoamingDir))
            {
                Directory.CreateDirectory(RoamingDir);
            }
            FilePath = Path.Combine(RoamingDir, StringTable.afk(1089890274));
        }
        /// <summary>
        /// Returns the live object, not a copy, so edits made through it are what SaveConfig
        /// writes.
        /// </summary>
        public SettingsItem Instance => _instance;
        public string RoamingDir { get; private set; }
        public string FilePath { get; private set; }

        public void LoadConfig()
        {
            // A missing file is treated as a first run: defaults are built and written so the next
            // start finds a file.
            if (!File.Exists(FilePath))
            {
                _instance = new SettingsItem
                {
                    Width = 750.0,
                    Height = 450.0,
                    UpdateOnStartup = false,
                    AutoUpdate = true,
                    SortType = 0,
                    AccountSize = 200.0,
                    AccountView = false,
                    Volume = 50.0,
                    PlaylistWidth = 250.0,
                    UserAgent = StringTable.afk(1089888272),
                    HeaderFields = TextHelper.Empty,
                    Referrer = TextHelper.Empty,
                    NetworkTimeout = 60,
                    RecordingLocation = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), StringTable.afk(1089890253), StringTable.afk(1089888403)),
                    SnapshotsLocation = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), StringTable.afk(1089890253), StringTable.afk(1089888414))
                };
                SaveConfig();
            }
            else
            {
                FileStream fs = new FileStream(FilePath, FileMode.Open, FileAccess.Read, FileShare.Read, 4096, FileOptions.None);

                string json;
                // Byte-order-mark detection is on, so a file saved with a BOM still decodes;
                // disposing the reader also closes the stream.
                using (var streamReader = new StreamReader(fs, TextHelper.Utf8NoBom, true, 4096))
                {
                    json = streamReader.ReadToEnd();
                }
                // An empty file skips parsing and leaves _instance as it was; on a first call that
                // is null, which leads to the default branch.
                if (!string.IsNullOrEmpty(json))
                {
                    _instance = libmpv.Json.JsonParser.FromJson<SettingsItem>(json);
                }
                if (_instance != null)
                {
                    // Volume must lie in (0, 100]; for example 0 or 120 becomes 50, while 100 is
                    // kept.
                    if (_instance.Volume <= 0.0 || _instance.Volume > 100.0)
                    {
                        _instance.Volume = 50.0;
                    }
                    // 99 becomes 200; exactly 100 is kept.
                    if (_instance.AccountSize < 100.0)
                    {
                        _instance.AccountSize = 200.0;
                    }
                    // Zero or negative timeouts, such as -5, become 60.
                    if (_instance.NetworkTimeout <= 0)
                    {
                        _instance.NetworkTimeout = 60;
                    }
                    // The limit is inclusive: 150 becomes 250 and 151 is kept.
                    if (_instance.PlaylistWidth <= 150.0)
                    {
                        _instance.PlaylistWidth = 250.0;
                    }
                    // Blank strings get the same values as on a first run; these repairs stay in
                    // memory until SaveConfig is called.
                    if (TextHelper.IsBlank(_instance.UserAgent))
                    {
                        _instance.UserAgent = StringTable.afk(1089888272);
                    }
                    if (TextHelper.IsBlank(_instance.RecordingLocation))
                    {
                        _instance.RecordingLocation = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), StringTable.afk(1089890253), StringTable.afk(1089888403));
                    }
                    if (TextHelper.IsBlank(_instance.SnapshotsLocation))
                    {
                        _instance.SnapshotsLocation = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), StringTable.afk(1089890253), StringTable.afk(1089888414));
                    }
                }
                else
                {
                    // The parser gave null, so defaults replace it and overwrite the file on disk.
                    _instance = new SettingsItem
                    {
                        Width = 750.0,
                        Height = 450.0,
                        UpdateOnStartup = false,
                        AutoUpdate = true,
                        SortType = 0,
                        AccountSize = 200.0,
                        AccountView = false,
                        Volume = 50.0,
                        PlaylistWidth = 250.0,
                        UserAgent = StringTable.afk(1089888272),
                        HeaderFields = TextHelper.Empty,
                        Referrer = TextHelper.Empty,
                        NetworkTimeout = 60,
                        RecordingLocation = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), StringTable.afk(1089890253), StringTable.afk(1089888403)),
                        SnapshotsLocation = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), StringTable.afk(1089890253), StringTable.afk(1089888414))
                    };
                    SaveConfig();
                }
            }
        }
        /// <summary>
        /// Creates the folder again in case it was removed, and writes nothing while _instance is
        /// null, so calling this before LoadConfig leaves no file.
        /// </summary>
        public void SaveConfig()
        {
            if (!Directory.Exists(RoamingDir))
            {
                Directory.CreateDirectory(RoamingDir);
            }
            if (_instance != null)
            {
                // FileMode.Create truncates any existing file, and FileShare.None blocks other
                // opens of the file while it is being written.
                FileStream fs = new FileStream(FilePath, FileMode.Create, FileAccess.Write, FileShare.None, 4096, FileOptions.None);

                using (var fsWriter = new StreamWriter(fs, TextHelper.Utf8NoBom, 4096))
                {
                    string jsonText = JsonWriter.ToJson(_instance);
                    fsWriter.Write(jsonText);
                }
            }
        }

        private SettingsItem _instance;
    }
}
