/*
 * Shows the application settings and writes each edit straight into
 * MainWindow2.AppSettings.Instance as it happens. On Loaded, a LoginPage with a set title is
 * passed to MainWindow2.ShowSearchView. LoadSettings then fills the inputs, supplies default
 * recording and snapshot folders when they are empty, and only afterwards attaches the change
 * handlers. The two browse handlers choose a folder through a save dialog, create it if needed and
 * store it. The finalizer detaches the handlers that LoadSettings attached.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Win32;
using belreren.Controls;

namespace App.Views
{
    public sealed partial class SettingsPage
    {
        public SettingsPage()
        {
            InitializeComponent();
        }
        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            LoginPage loginPage = new LoginPage();
            loginPage.SetTitle(StringTable.afk(1089881874));
            MainWindow2.ShowSearchView(loginPage);
            LoadSettings();
        }
        private void LoadSettings()
        {
            // RoamingDir is read from AppSettings directly, while every other value comes from its
            // Instance.
            RoamingDirBlock.Text = MainWindow2.AppSettings.RoamingDir;
            UserAgentBox.Text = MainWindow2.AppSettings.Instance.UserAgent;
            HeaderFieldsBox.Text = MainWindow2.AppSettings.Instance.HeaderFields;
            ReferrerBox.Text = MainWindow2.AppSettings.Instance.Referrer;
            NetworkTimeoutInput.Value = MainWindow2.AppSettings.Instance.NetworkTimeout;
            PlaylistWidthInput.Value = MainWindow2.AppSettings.Instance.PlaylistWidth;
            AutoUpdateToggle.IsChecked = MainWindow2.AppSettings.Instance.AutoUpdate;
            // A null or empty location is replaced by a folder under the user's Personal folder
            // made of two fixed segments. The default is stored back into the settings as well as
            // shown.
            if (String.IsNullOrEmpty(MainWindow2.AppSettings.Instance.RecordingLocation))
            {
                MainWindow2.AppSettings.Instance.RecordingLocation =
                    Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), StringTable.afk(1089890253), StringTable.afk(1089888403));
            }
            if (String.IsNullOrEmpty(MainWindow2.AppSettings.Instance.SnapshotsLocation))
            {
                MainWindow2.AppSettings.Instance.SnapshotsLocation =
                    Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), StringTable.afk(1089890253),
                        StringTable.afk(1089888414));
            }
            RecordingLocationBox.Text = MainWindow2.AppSettings.Instance.RecordingLocation;
            SnapshotsLocationBox.Text = MainWindow2.AppSettings.Instance.SnapshotsLocation;
            // Handlers are attached only after the inputs are filled, so setting the initial
            // values does not fire them and write the same values back.
            UserAgentBox.TextChanged += OnUserAgentChanged;
            HeaderFieldsBox.TextChanged += OnHeaderFieldsChanged;
            ReferrerBox.TextChanged += OnReferrerChanged;
            NetworkTimeoutInput.ValueChanged += OnNetworkTimeoutChanged;
            PlaylistWidthInput.ValueChanged += OnPlaylistWidthChanged;
            AutoUpdateToggle.Checked += OnAutoUpdateChecked;
            AutoUpdateToggle.Unchecked += OnAutoUpdateUnchecked;
        }
        private void OnAutoUpdateUnchecked(object sender, RoutedEventArgs e)
        {
            MainWindow2.AppSettings.Instance.AutoUpdate = false;
        }
        private void OnAutoUpdateChecked(object sender, RoutedEventArgs e)
        {
            MainWindow2.AppSettings.Instance.AutoUpdate = true;
        }
        private void OnUserAgentChanged(object sender, TextChangedEventArgs e)
        {
            MainWindow2.AppSettings.Instance.UserAgent = UserAgentBox.Text;
        }
        private void OnHeaderFieldsChanged(object sender, TextChangedEventArgs e)
        {
            MainWindow2.AppSettings.Instance.HeaderFields = HeaderFieldsBox.Text;
        }
        private void OnReferrerChanged(object sender, TextChangedEventArgs e)
        {
            MainWindow2.AppSettings.Instance.Referrer = ReferrerBox.Text;
        }
        private void OnNetworkTimeoutChanged(object sender, RoutedPropertyChangedEventArgs<double?> e)
        {
            // A cleared input gives null and falls back to 60. The cast truncates, so 12.7 is
            // stored as 12.
            MainWindow2.AppSettings.Instance.NetworkTimeout = (int)(e.NewValue ?? 60);
        }
        private void OnPlaylistWidthChanged(object sender, RoutedPropertyChangedEventArgs<double?> e)
        {
            // A cleared input falls back to 250, and the value is kept as a double.
            MainWindow2.AppSettings.Instance.PlaylistWidth = e.NewValue ?? 250;
        }
        private void OnBrowseRecordingClick(object sender, RoutedEventArgs e)
        {
            // Creates the shown folder first when it is missing, so the dialog can start in it; an
            // empty box skips this step.
            if (!String.IsNullOrEmpty(RecordingLocationBox.Text) && !Directory.Exists(RecordingLocationBox.Text)) Directory.CreateDirectory(RecordingLocationBox.Text);

            // A save dialog is used to choose the folder, with its title, filter and proposed file
            // name taken from the string table.
            var dialog = new SaveFileDialog()
            {
                InitialDirectory = RecordingLocationBox.Text,
                Title = StringTable.afk(1089881859),
                Filter = StringTable.afk(1089881914),
                FileName = StringTable.afk(1089881945)
            };
            // ShowDialog returns a nullable bool, so only an explicit true counts as confirmed.
            // Cancelling leaves the setting unchanged.
            if (dialog.ShowDialog() == true)
            {
                string path = dialog.FileName;
                // Two fixed substrings are removed from the chosen path. The rest is treated as a
                // directory, created if it does not exist, then shown and saved.
                path = path.Replace(StringTable.afk(1089881924), String.Empty);
                path = path.Replace(StringTable.afk(1089881959), String.Empty);
                if (!Directory.Exists(path))
                {
                    Directory.CreateDirectory(path);
                }
                RecordingLocationBox.Text = path;
                MainWindow2.AppSettings.Instance.RecordingLocation = path;
            }
        }
        private void OnBrowseSnapshotsClick(object sender, RoutedEventArgs e)
        {
            // Same flow as OnBrowseRecordingClick, applied to the snapshots folder.
            if (!String.IsNullOrEmpty(SnapshotsLocationBox.Text) && !Directory.Exists(SnapshotsLocationBox.Text)) Directory.CreateDirectory(SnapshotsLocationBox.Text);

            var dialog = new SaveFileDialog()
            {
                InitialDirectory = SnapshotsLocationBox.Text,
                Title = StringTable.afk(1089881859),
                Filter = StringTable.afk(1089881914),
                FileName = StringTable.afk(1089881945)
            };
            if (dialog.ShowDialog() == true)
            {
                string path = dialog.FileName;
                path = path.Replace(StringTable.afk(1089881924), String.Empty);
                path = path.Replace(StringTable.afk(1089881959), String.Empty);
                if (!Directory.Exists(path))
                {
                    Directory.CreateDirectory(path);
                }
                SnapshotsLocationBox.Text = path;
                MainWindow2.AppSettings.Instance.SnapshotsLocation = path;
            }
        }
        /// <summary>
        /// Removes the seven handlers that LoadSettings attached.
        /// </summary>
        ~SettingsPage()
        {
            UserAgentBox.TextChanged -= OnUserAgentChanged;
            HeaderFieldsBox.TextChanged -= OnHeaderFieldsChanged;
            ReferrerBox.TextChanged -= OnReferrerChanged;
            NetworkTimeoutInput.ValueChanged -= OnNetworkTimeoutChanged;
            PlaylistWidthInput.ValueChanged -= OnPlaylistWidthChanged;
            AutoUpdateToggle.Checked -= OnAutoUpdateChecked;
            AutoUpdateToggle.Unchecked -= OnAutoUpdateUnchecked;
        }
    }
}
