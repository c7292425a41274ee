using libmpv.Host;
using libmpv.Host.Types;
using libmpv.Player;
using libmpv.Player.Keepopen;
using Microsoft.Win32;
using belreren.Classes;
using belreren.M3U.Models;
using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Threading;

namespace App.Views
{
    public sealed partial class PlayerPage : Page, INotifyPropertyChanged, System.Windows.Markup.IComponentConnector
    {
        private readonly object snapshotLock = new object();

        private readonly object playLock = new object();

        private readonly string mpvLibraryPath;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly ICommand searchBoxClearCommand;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string portalName;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string portalAddress;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string portalMac;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string portalUser;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string portalPass;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string portalToken;

        private bool fullscreenState;

        private bool playlistVisible;

        private bool isPlaying;

        private Visibility mediaLoadedVisibility = Visibility.Collapsed;

        private bool isMuted;

        private string notificationMessage = string.Empty;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private ProfileInfo portalProfile;

        private DateTime lastMouseActivity;

        private Point dragStartPoint;

        private DispatcherTimer controlsTimer;

        private Window mainWindow;

        private MpvPlayerBase player;

        private bool isClosed;

        private bool isDragging;

        private MainWindow2.WindowMode windowMode;

        private DispatcherTimer seekTimer = new DispatcherTimer();

        private readonly System.Windows.Forms.Cursor blankCursor;

        private bool snapshotBusy;

        private bool playBusy;

        private ListCollectionView sourceView;

        private ListCollectionView vodSourceView;

        private string filterText;

        private EpgItem currentEpgItem;

        private EpgItem epgNotification;

        private ObservableCollection<EpgItem> epgListItems;

        internal PlayerPage rootPage;

        internal Grid rootGrid;

        internal libmpv.Host.VideoView videoView;

        internal ContextMenu videoContextMenu;

        internal MenuItem aspectRatioMenu;

        internal MenuItem snapshotMenuItem;

        internal MenuItem recordMenuItem;

        internal MenuItem audioTrackMenu;

        internal MenuItem videoTrackMenu;

        internal MenuItem subtitleTrackMenu;

        internal Grid pageHostGrid;

        internal Grid overlayGrid;

        internal Grid titleBarGrid;

        internal TextBlock titleText;

        internal Button epgToggleButton;

        internal Grid playlistGrid;

        internal Button playlistCloseButton;

        internal TextBlock portalNoticeBlock;

        internal TextBlock portalNoticeText;

        internal TabItem sourceTab;

        internal ComboBox sourceGenreCombo;

        internal DataGrid sourceGrid;

        internal TabItem vodTab;

        internal ComboBox vodCategoryCombo;

        internal DataGrid vodGrid;

        internal Grid playlistOverlay;

        internal NotificationBar notificationPanel;

        internal CancelKeyboardControl playlistPanel;

        internal EpgGuideControl epgListPanel;

        internal EpgItemView epgNotificationPanel;

        internal Grid controlsPanel;

        internal Slider seekSlider;

        internal TextBlock timeText;

        internal Slider volumeSlider;

        internal Button muteButton;

        internal Button playPauseButton;

        internal Button stopButton;

        internal Button recordButton;

        internal System.Windows.Shapes.Path recordIcon;

        internal Button adjustButton;

        internal Popup adjustPopup;

        internal Slider contrastSlider;

        internal Slider brightnessSlider;

        internal Slider saturationSlider;

        internal Slider hueSlider;

        internal Button windowModeButton;

        internal Button fullscreenButton;

        internal Button playlistButton;

        private bool contentLoaded;

        public PlayerPage(Account account, PortalResponse portalResponse)
        {
            DataContext = this;
            InitializeComponent();
            PortalName = account.Name;
            PortalAddress = TextHelper.TrimOrEmpty(account.Address);
            PortalMac = TextHelper.TrimOrEmpty(account.Mac);
            PortalUser = TextHelper.TrimOrEmpty(account.Username);
            PortalPass = TextHelper.TrimOrEmpty(account.Password);
            PortalToken = TextHelper.TrimOrEmpty(portalResponse.GetText());
            PortalProfile = portalResponse.GetProfile();
            windowMode = MainWindow2.WindowMode.Normal;
            searchBoxClearCommand = new RelayCommand(ResetFilter, null);
            using (var memoryStream = new MemoryStream(ResourceBytes.ik))
            {
                blankCursor = new System.Windows.Forms.Cursor(memoryStream);
            }
            mpvLibraryPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "mpv.dll");
            if (File.Exists(mpvLibraryPath))
            {
                player = new MpvPlayer(mpvLibraryPath)
                {
                    Loop = false,
                    Volume = (int)MainWindow2.AppSettings.Instance.Volume,
                    AutoPlay = true,
                    KeepOpen = KeepOpen.Yes
                };
            }

            if (!TextHelper.IsBlank(portalResponse.GetContent()))
            {
                portalNoticeBlock.Visibility = Visibility.Visible;
                portalNoticeText.Text = portalResponse.GetContent();
            }
            else
            {
                portalNoticeBlock.Visibility = Visibility.Collapsed;
                portalNoticeText.Text = TextHelper.Empty;
            }

            if (portalResponse.GetKind() == 'P')
            {
                SourceCollectionView = new ListCollectionView(portalResponse.GetItems());
                vodTab.IsEnabled = false;
                sourceGenreCombo.Visibility = Visibility.Collapsed;
            }
            else
            {
                if (portalResponse.GetItems() != null && portalResponse.GetItems().Count > 0)
                {
                    foreach (StbGenre genre in portalResponse.GetItems())
                    {
                        Dispatcher?.Invoke(delegate
                        {
                            var comboBoxItem = new ComboBoxItem
                            {
                                Content = genre.title,
                                Tag = genre.id,
                                Focusable = true
                            };
                            comboBoxItem.PreviewMouseDown += OnGenreItemMouseDown;
                            sourceGenreCombo.Items.Add(comboBoxItem);
                        });
                    }

                    sourceGenreCombo.IsEnabled = true;
                }
                else
                {
                    sourceGenreCombo.Visibility = Visibility.Collapsed;
                }

                if (portalResponse.GetCategories() != null && portalResponse.GetCategories().Count > 0)
                {
                    foreach (StbCategory category in portalResponse.GetCategories())
                    {
                        Dispatcher?.Invoke(delegate
                        {
                            var comboBoxItem = new ComboBoxItem
                            {
                                Content = category.title,
                                Tag = category.id,
                                Focusable = true
                            };
                            comboBoxItem.PreviewMouseDown += OnCategoryItemMouseDown;
                            vodCategoryCombo.Items.Add(comboBoxItem);
                        });
                    }

                    vodCategoryCombo.IsEnabled = true;
                }
                else
                {
                    vodTab.IsEnabled = false;
                    vodCategoryCombo.IsEnabled = false;
                }
            }

            videoTrackMenu.IsEnabled = false;
            audioTrackMenu.IsEnabled = false;
            subtitleTrackMenu.IsEnabled = false;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public ICommand SearchBoxClearCommand => searchBoxClearCommand;

        public string PortalName
        {
            get
            {
                return portalName;
            }
            set
            {
                portalName = value;
            }
        }

        public string PortalAddress
        {
            get
            {
                return portalAddress;
            }
            set
            {
                portalAddress = value;
            }
        }

        public string PortalMac
        {
            get
            {
                return portalMac;
            }
            set
            {
                portalMac = value;
            }
        }

        public string PortalUser
        {
            get
            {
                return portalUser;
            }
            set
            {
                portalUser = value;
            }
        }

        public string PortalPass
        {
            get
            {
                return portalPass;
            }
            set
            {
                portalPass = value;
            }
        }

        public string PortalToken
        {
            get
            {
                return portalToken;
            }
            set
            {
                portalToken = value;
            }
        }

        public ProfileInfo PortalProfile
        {
            get
            {
                return portalProfile;
            }
            set
            {
                portalProfile = value;
            }
        }

        private bool SnapshotInProgress
        {
            get
            {
                lock (snapshotLock)
                {
                    return snapshotBusy;
                }
            }
            set
            {
                lock (snapshotLock)
                {
                    snapshotBusy = value;
                }
            }
        }

        private bool PlaybackLoading
        {
            get
            {
                lock (playLock)
                {
                    return playBusy;
                }
            }
            set
            {
                lock (playLock)
                {
                    playBusy = value;
                }
            }
        }

        public ICollectionView SourceCollectionView
        {
            get
            {
                return sourceView;
            }
            set
            {
                sourceView = (ListCollectionView)value;
                OnPropertyChanged(StringTable.afk(1089880295));
            }
        }

        public ICollectionView VodSourceCollectionView
        {
            get
            {
                return vodSourceView;
            }
            set
            {
                vodSourceView = (ListCollectionView)value;
                OnPropertyChanged(StringTable.afk(1089880348));
            }
        }

        public string FilterText
        {
            get
            {
                return filterText;
            }
            set
            {
                filterText = value;
                OnPropertyChanged(StringTable.afk(1089880382));
                bool isSelected = sourceTab.IsSelected;
                if (TextHelper.IsBlank(filterText))
                {
                    if (isSelected)
                    {
                        SourceCollectionView.Filter = null;
                    }
                    else
                    {
                        VodSourceCollectionView.Filter = null;
                    }
                }
                else if (isSelected)
                {
                    SourceCollectionView.Filter = FilterSourceEntry;
                }
                else
                {
                    VodSourceCollectionView.Filter = FilterVodEntry;
                }
            }
        }

        public bool ToggleFullscreenState
        {
            get
            {
                return fullscreenState;
            }
            set
            {
                fullscreenState = value;
                OnPropertyChanged(StringTable.afk(1089880365));
            }
        }

        public bool TogglePlaylist
        {
            get
            {
                return playlistVisible;
            }
            set
            {
                playlistVisible = value;
                OnPropertyChanged(StringTable.afk(1089880393));
            }
        }

        public bool ToggleIsPlaying
        {
            get
            {
                return isPlaying;
            }
            set
            {
                isPlaying = value;
                OnPropertyChanged(StringTable.afk(1089880444));
            }
        }

        public Visibility MediaLoadedVisibility
        {
            get
            {
                return mediaLoadedVisibility;
            }
            set
            {
                mediaLoadedVisibility = value;
                OnPropertyChanged(StringTable.afk(1089880470));
            }
        }

        public bool ToggleIsMuted
        {
            get
            {
                return isMuted;
            }
            set
            {
                isMuted = value;
                OnPropertyChanged(StringTable.afk(1089880498));
            }
        }

        public string NotificationMessage
        {
            get
            {
                return notificationMessage;
            }
            set
            {
                notificationMessage = value;
                Dispatcher?.Invoke(UpdateNotification);
                OnPropertyChanged(StringTable.afk(1089880486));
            }
        }

        public EpgItem EpgNotification
        {
            get
            {
                return epgNotification;
            }
            set
            {
                epgNotification = value;
                Dispatcher?.Invoke(UpdateEpgNotification);
                OnPropertyChanged(StringTable.afk(1089880540));
            }
        }

        public ObservableCollection<EpgItem> EpgListItems
        {
            get
            {
                return epgListItems;
            }
            set
            {
                epgListItems = value;
                OnPropertyChanged(StringTable.afk(1089880566));
            }
        }

        private async void OnVideoViewLoaded(object sender, RoutedEventArgs e)
        {
            if (!File.Exists(mpvLibraryPath))
            {
                if (Dispatcher != null)
                {
                    videoView.Visibility = Visibility.Hidden;
                    await Dispatcher.Invoke(new Func<Task>(ShowMissingLibraryAsync), DispatcherPriority.Send);
                    videoView.Visibility = Visibility.Visible;
                }

                return;
            }

            videoView.Visibility = Visibility.Hidden;
            notificationPanel.Visibility = Visibility.Collapsed;
            if (player == null)
            {
                player = new MpvPlayer(mpvLibraryPath)
                {
                    Loop = false,
                    Volume = (int)MainWindow2.AppSettings.Instance.Volume,
                    AutoPlay = true,
                    KeepOpen = KeepOpen.Yes
                };
            }

            if (player != null)
            {
                player.MediaPaused += OnMediaPaused;
                player.MediaResumed += OnMediaResumed;
                player.MediaLoaded += OnMediaLoaded;
                player.MediaError += OnMediaError;
                player.MediaFinished += OnMediaFinished;
                player.MediaUnloaded += OnMediaUnloaded;
                player.PositionChanged += OnPositionChanged;
                player.MediaTracksChanged += OnMediaTracksChanged;
                videoView.Player = player;
            }

            MainWindow2.EnableDisplayFlags();
            MainWindow2.HideBlurOverlay();
            rootPage.Focus();
            double playlistWidth = MainWindow2.AppSettings.Instance.PlaylistWidth;
            playlistGrid.Width = playlistWidth;
            double hiddenMargin = -playlistWidth;
            playlistGrid.Margin = new Thickness(0.0, 0.0, hiddenMargin, 0.0);
            volumeSlider.Value = MainWindow2.AppSettings.Instance.Volume;
            volumeSlider.ValueChanged += OnVolumeChanged;
            mainWindow = Application.Current.MainWindow;
            videoView.VideoMouseDown += OnVideoMouseDown;
            videoView.VideoMouseUp += OnVideoMouseUp;
            lastMouseActivity = DateTime.UtcNow;
            videoView.VideoMouseMove += OnVideoMouseMove;
            videoView.VideoMouseLeave += OnVideoMouseLeave;
            controlsTimer = new DispatcherTimer(DispatcherPriority.Background)
            {
                Interval = TimeSpan.FromMilliseconds(500.0),
                IsEnabled = true
            };
            controlsTimer.Tick += OnControlsTimerTick;
            controlsTimer.Start();
            videoView.Visibility = Visibility.Visible;
            playlistGrid.Visibility = Visibility.Collapsed;
            OnPlaylistClick(null, new RoutedEventArgs());
            notificationPanel.Visibility = Visibility.Visible;
            sourceGrid.MouseDoubleClick += OnEntryDoubleClick;
            vodGrid.MouseDoubleClick += OnEntryDoubleClick;
            Drop += OnDrop;
            PreviewDragOver += OnPreviewDragOver;
        }

        private void ShowOverlayPage(Page page)
        {
            var frame = new Frame
            {
                Content = page,
                Opacity = 0.0
            };

            Grid.SetRowSpan(frame, 2);
            var storyboard = FindResource("DisplayPageAnimation") as Storyboard;
            pageHostGrid.Visibility = Visibility.Visible;
            pageHostGrid.Children.Add(frame);
            storyboard?.Begin(frame);
        }

        private void HideTopOverlayPage()
        {
            var topElement = pageHostGrid.Children[pageHostGrid.Children.Count - 1] as FrameworkElement;
            var storyboard = FindResource("HideAnimation") as Storyboard;
            if (topElement != null && storyboard != null)
            {
                var hideStoryboard = storyboard.Clone();
                hideStoryboard.Completed += delegate
                {
                    RemoveOverlayElement(topElement);
                };

                hideStoryboard.Begin(topElement);
            }
        }

        private void RemoveOverlayElement(UIElement element)
        {
            pageHostGrid.Children.Remove(element);
            pageHostGrid.Visibility = Visibility.Collapsed;
        }

        private void OnPreviewDragOver(object sender, DragEventArgs e)
        {
            e.Effects = DragDropEffects.None;
            if (!player.IsMediaLoaded)
            {
                e.Handled = false;
                return;
            }

            var files = e.Data.GetData(DataFormats.FileDrop) as string[];
            if (files != null && files.Length != 0)
            {
                var fileName = files[0];
                var extension = Path.GetExtension(fileName);
                if (extension == ".m3u" || extension == ".xspf" || extension == ".srt" || extension == ".ass")
                {
                    e.Handled = true;
                    e.Effects = DragDropEffects.Copy | DragDropEffects.Move;
                }
                else
                {
                    e.Handled = false;
                }
            }
        }

        private void OnDrop(object sender, DragEventArgs e)
        {
            if (!player.IsMediaLoaded)
            {
                return;
            }

            if (e.Data.GetDataPresent(DataFormats.FileDrop))
            {
                var files = e.Data.GetData(DataFormats.FileDrop) as string[];
                if (files != null && files.Length != 0)
                {
                    string fileName = files[0];
                    string extension = Path.GetExtension(fileName);
                    if (extension == ".m3u" || extension == ".xspf")
                    {
                        SourceCollectionView = new ListCollectionView(new List<M3UEntry>());
                        Task.Run(async delegate
                        {
                            var authChecker = new AuthChecker();
                            if (await authChecker.LoadFileAsync(fileName))
                            {
                                Dispatcher?.Invoke(delegate
                                {
                                    SourceCollectionView = new ListCollectionView(authChecker.LoadedPlaylist.Entries);
                                });
                            }
                        });
                    }
                    else if (extension == ".srt" || extension == ".ass")
                    {
                        if (player != null)
                        {
                            player.RemoveSubtitle();
                            player.AddSubtitle(fileName);
                        }

                        NotificationMessage = "Loaded subtitles: " + Path.GetFileName(fileName);
                    }
                }
            }
        }

        private void OnGenreItemMouseDown(object sender, MouseButtonEventArgs e)
        {
            var context = new ComboSelectContext
            {
                owner = this
            };
            var comboBoxItem = sender as ComboBoxItem;
            context.tagId = comboBoxItem?.Tag.ToString();
            if (TextHelper.IsBlank(context.tagId))
            {
                return;
            }

            string title = comboBoxItem?.Content as string;
            if (!TextHelper.IsBlank(title))
            {
                NotificationMessage = "Loaded Genre: " + title;
            }

            try
            {
                sourceGenreCombo.SelectedItem = comboBoxItem;
            }
            catch
            {
            }

            context.loadingPage = new ArcsTogglePage();
            ShowOverlayPage(context.loadingPage);
            SourceCollectionView = new ListCollectionView(new List<M3UEntry>());
            Task.Run(() => context.LoadGenreAsync());
        }

        private void OnCategoryItemMouseDown(object sender, MouseButtonEventArgs e)
        {
            var comboBoxItem = sender as ComboBoxItem;
            string categoryId = comboBoxItem?.Tag.ToString();
            if (TextHelper.IsBlank(categoryId))
            {
                return;
            }

            string title = comboBoxItem?.Content as string;
            if (!TextHelper.IsBlank(title))
            {
                NotificationMessage = "Loaded Category: " + title;
            }

            try
            {
                vodCategoryCombo.SelectedItem = comboBoxItem;
            }
            catch
            {
            }

            var loadingPage = new ArcsTogglePage();
            ShowOverlayPage(loadingPage);
            VodSourceCollectionView = new ListCollectionView(new List<M3UEntry>());
            Task.Run(async delegate
            {
                PortalResponse portalResult = await PortalApi.GetCategoryVideosAsync(PortalAddress, categoryId, PortalMac, PortalToken, PortalProfile);
                if (portalResult.GetItems() != null && portalResult.GetItems().Count > 0)
                {
                    Dispatcher?.Invoke(delegate
                    {
                        VodSourceCollectionView = new ListCollectionView(portalResult.GetItems());
                    });
                }
                else
                {
                    PortalResponse retryResult = await PortalApi.GetCategoryVideosAsync(PortalAddress, categoryId, PortalMac, TextHelper.Empty, PortalProfile);
                    if (retryResult.GetItems() != null && retryResult.GetItems().Count > 0)
                    {
                        PortalToken = retryResult.GetText();
                        Dispatcher?.Invoke(delegate
                        {
                            VodSourceCollectionView = new ListCollectionView(retryResult.GetItems());
                        });
                    }
                }

                Dispatcher?.Invoke(delegate
                {
                    loadingPage.IsArcsActive = false;
                    HideTopOverlayPage();
                    if (playlistGrid.Visibility != Visibility.Visible)
                    {
                        OnPlaylistClick(null, new RoutedEventArgs());
                    }
                }, DispatcherPriority.Send);
            });
        }

        private void OnMediaTracksChanged(object sender, EventArgs e)
        {
            ScheduleClearTrackMenus();
            Dispatcher?.BeginInvoke(new Action(PopulateTrackMenus));
        }

        private void OnVideoTrackClick(object sender, RoutedEventArgs e)
        {
            var menuItem = (MenuItem)sender;
            if (menuItem == null || menuItem.IsChecked)
            {
                return;
            }

            string stream = (string)menuItem.Header;
            for (int i = 0; i < videoTrackMenu.Items.Count; i++)
            {
                if (videoTrackMenu.Items[i] is MenuItem trackItem)
                {
                    trackItem.IsChecked = (string)trackItem.Header == stream;
                }
            }

            Dispatcher?.Invoke(delegate
            {
                player.VideoTrack = stream;
            });
        }

        private void OnAudioTrackClick(object sender, RoutedEventArgs e)
        {
            var menuItem = (MenuItem)sender;
            if (menuItem == null || menuItem.IsChecked)
            {
                return;
            }

            string stream = (string)menuItem.Header;
            for (int i = 0; i < audioTrackMenu.Items.Count; i++)
            {
                if (audioTrackMenu.Items[i] is MenuItem trackItem)
                {
                    trackItem.IsChecked = (string)trackItem.Header == stream;
                }
            }

            Dispatcher?.Invoke(delegate
            {
                player.AudioTrack = stream;
            });
        }

        private void OnSubtitleTrackClick(object sender, RoutedEventArgs e)
        {
            var menuItem = (MenuItem)sender;
            if (menuItem == null || menuItem.IsChecked)
            {
                return;
            }

            string stream = (string)menuItem.Header;
            for (int i = 0; i < subtitleTrackMenu.Items.Count; i++)
            {
                if (subtitleTrackMenu.Items[i] is MenuItem trackItem)
                {
                    trackItem.IsChecked = (string)trackItem.Header == stream;
                }
            }

            Dispatcher?.Invoke(delegate
            {
                player.SubtitleTrack = stream;
            });
        }

        private void ScheduleClearTrackMenus()
        {
            Dispatcher?.BeginInvoke(new Action(ClearTrackMenus));
        }

        private void OnMediaUnloaded(object sender, EventArgs e)
        {
            Dispatcher?.Invoke(ApplyMediaUnloaded);
        }

        private void OnMediaFinished(object sender, EventArgs e)
        {
            Dispatcher?.Invoke(ApplyMediaFinished);
        }

        private void OnMediaError(object sender, MpvErrorEventArgs e)
        {
            Dispatcher?.Invoke(delegate
            {
                NotificationMessage = e.Text;
                ResetPlaybackState();
            });
        }

        private void OnMediaLoaded(object sender, EventArgs e)
        {
            Dispatcher?.Invoke(ApplyMediaLoaded);
        }

        private void OnMediaResumed(object sender, EventArgs e)
        {
            Dispatcher?.Invoke(ApplyMediaResumed);
        }

        private void OnMediaPaused(object sender, EventArgs e)
        {
            Dispatcher?.Invoke(ApplyMediaPaused);
        }

        private void OnPositionChanged(object sender, MpvPlayerPositionChangedEventArgs e)
        {
            Dispatcher?.Invoke(delegate
            {
                seekSlider.Maximum = player.Duration.TotalSeconds;
                timeText.Text = TimeFormatter.Format(e.NewPosition) + " / " + TimeFormatter.Format(player.Duration);
                seekSlider.Value = e.NewPosition.TotalSeconds;
            });
        }

        private void ToggleFullscreen()
        {
            windowMode = MainWindow2.ApplyWindowMode(MainWindow2.WindowMode.FullScreen);
            ToggleFullscreenState = windowMode == MainWindow2.WindowMode.FullScreen;
            NotificationMessage = ((windowMode != MainWindow2.WindowMode.Normal) ? "Fullscreen" : "Window");
        }

        public void ResetFilter()
        {
            FilterText = TextHelper.Empty;
        }

        private void l1lilliIililI(object sender, RoutedEventArgs e)
        {
            (FindResource("storyboard6") as Storyboard)?.Begin(epgListPanel);
        }

        private void OnEpgToggleClick(object sender, RoutedEventArgs e)
        {
            if (EpgListItems != null && epgListPanel.Visibility != Visibility.Visible && EpgListItems.Count > 0)
            {
                (FindResource("storyboard0") as Storyboard)?.Begin(epgListPanel);
            }
            else if (epgListPanel.Visibility == Visibility.Visible)
            {
                (FindResource("storyboard6") as Storyboard)?.Begin(epgListPanel);
            }
        }

        private async void OnEntryDoubleClick(object sender, MouseButtonEventArgs e)
        {
            if (PlaybackLoading)
            {
                return;
            }

            PlaybackLoading = true;
            try
            {
                var dataGrid = sender as DataGrid;
                if (dataGrid?.SelectedItems == null || dataGrid.SelectedItems.Count != 1)
                {
                    return;
                }

                var row = dataGrid.ItemContainerGenerator.ContainerFromItem(dataGrid.SelectedItem) as DataGridRow;
                var entry = row?.Item as M3UEntry;
                if (entry == null || TextHelper.IsBlank(entry.Url) || entry.Url.Length <= 6)
                {
                    return;
                }

                PlayEntry playEntry = null;
                string link = null;
                if (TextHelper.IsBlank(PortalMac))
                {
                    link = TextHelper.TrimOrEmpty(entry.Url);
                }
                else
                {
                    bool isTemporaryLink = entry.Url.Contains(StringTable.afk(1089880122)) || entry.Url.Contains(StringTable.afk(1089880106));
                    bool requestLink = entry.UseHttpTmpLink != 0 || isTemporaryLink;
                    if (entry.UrlType == UrlKind.Live && requestLink)
                    {
                        if (PortalToken == null)
                        {
                            PortalToken = TextHelper.Empty;
                        }

                        if (!isTemporaryLink)
                        {
                            entry.Url = string.Format(StringTable.afk(1089880154), entry.Id);
                        }

                        playEntry = await PortalApi.CreateLinkAsync(PortalAddress, entry.UrlType, PortalMac, entry.Url, entry.Id, PortalToken, PortalProfile);
                        if (playEntry == null)
                        {
                            playEntry = await PortalApi.CreateLinkAsync(PortalAddress, entry.UrlType, PortalMac, entry.Url, entry.Id, null, PortalProfile);
                        }

                        if (playEntry != null)
                        {
                            link = playEntry.Link;
                            PortalToken = playEntry.Token;
                        }
                    }
                    else
                    {
                        requestLink = !entry.Url.StartsWith(StringTable.afk(1089880188)) || isTemporaryLink;
                        if (entry.UrlType == UrlKind.Vod && requestLink)
                        {
                            playEntry = await PortalApi.CreateLinkAsync(PortalAddress, UrlKind.Vod, PortalMac, entry.Url, entry.Id, PortalToken, PortalProfile);
                            if (playEntry == null)
                            {
                                playEntry = await PortalApi.CreateLinkAsync(PortalAddress, UrlKind.Vod, PortalMac, entry.Url, entry.Id, null, PortalProfile);
                            }

                            if (playEntry != null)
                            {
                                link = playEntry.Link;
                                PortalToken = playEntry.Token;
                            }
                        }
                        else
                        {
                            int spaceIndex = entry.Url.IndexOf(' ');
                            if (spaceIndex != -1)
                            {
                                link = entry.Url.Substring(spaceIndex).Trim(' ');
                            }
                            else
                            {
                                link = TextHelper.TrimOrEmpty(entry.Url);
                            }
                        }
                    }
                }

                currentEpgItem = null;
                EpgListItems?.Clear();
                player.Stop();
                if (TextHelper.IsBlank(link))
                {
                    return;
                }

                string headerFields = TextHelper.TrimOrEmpty(MainWindow2.AppSettings.Instance.HeaderFields, new char[] { ',', ' ' });
                if (playEntry != null && TextHelper.IsBlank(headerFields))
                {
                    var portalUri = new Uri(PortalAddress);
                    player.HeaderFields = string.Format(StringTable.afk(1089880168), playEntry.Token, portalUri.Host, portalUri.Port);
                }
                else
                {
                    player.HeaderFields = headerFields;
                }

                string referrer = TextHelper.TrimOrEmpty(MainWindow2.AppSettings.Instance.Referrer);
                if (!TextHelper.IsBlank(referrer))
                {
                    player.Referrer = referrer;
                }

                string userAgent = TextHelper.TrimOrEmpty(MainWindow2.AppSettings.Instance.UserAgent);
                if (TextHelper.IsBlank(userAgent))
                {
                    userAgent = StringTable.afk(1089888272);
                    MainWindow2.AppSettings.Instance.UserAgent = userAgent;
                }

                player.SetUserAgent(userAgent);
                player.NetworkTimeout = MainWindow2.AppSettings.Instance.NetworkTimeout;
                player.Volume = (int)MainWindow2.AppSettings.Instance.Volume;
                player.Contrast = (long)contrastSlider.Value;
                player.Brightness = (long)brightnessSlider.Value;
                player.Saturation = (long)saturationSlider.Value;
                player.Hue = (long)hueSlider.Value;
                player.Load(link, entry.Title, true);
                player.Resume();
                titleText.Text = entry.Title;
                NotificationMessage = StringTable.afk(1089880258) + entry.Title;
                MediaLoadedVisibility = Visibility.Visible;
                if (entry.UrlType != UrlKind.Vod)
                {
                    if (playEntry?.Epg != null && playEntry.Epg.Count > 0)
                    {
                        long now = TextHelper.UnixNow();
                        currentEpgItem = playEntry.Epg.FirstOrDefault(item => item.start_timestamp <= now && item.stop_timestamp > now);
                        if (currentEpgItem == null)
                        {
                            currentEpgItem = playEntry.Epg[0];
                        }

                        EpgListItems = new ObservableCollection<EpgItem>(playEntry.Epg);
                    }
                }
                else if (!TextHelper.IsBlank(entry.Id))
                {
                    currentEpgItem = new EpgItem
                    {
                        name = entry.Title,
                        descr = entry.Id
                    };
                    EpgListItems = new ObservableCollection<EpgItem>(new EpgItem[] { currentEpgItem });
                }
            }
            catch (Exception ex)
            {
                string message = TextHelper.TrimOrEmpty(ex.Message);
                if (message.Length > 70)
                {
                    string head = message.Substring(0, 70);
                    int spaceIndex = head.LastIndexOf(' ');
                    if (spaceIndex != -1)
                    {
                        message = message.Substring(0, spaceIndex) + StringTable.afk(1089881385) + message.Substring(spaceIndex + 1);
                    }
                }

                NotificationMessage = message;
            }
            finally
            {
                PlaybackLoading = false;
            }
        }

        private void OnSeekSliderMouseDown(object sender, MouseButtonEventArgs e)
        {
            seekTimer.Stop();
            seekTimer = new DispatcherTimer
            {
                Interval = new TimeSpan(0, 0, 0, 0, 500)
            };

            player.Pause();
            seekTimer.Tick += OnSeekTimerTick;
            seekTimer.Start();
        }

        private void OnSeekSliderMouseUp(object sender, MouseButtonEventArgs e)
        {
            player.Position = TimeSpan.FromSeconds(seekSlider.Value);
            seekTimer.Stop();
            player.Resume();
        }

        private void OnMuteClick(object sender, RoutedEventArgs e)
        {
            ToggleIsMuted = !player.IsMuted;
            player.IsMuted = ToggleIsMuted;
            NotificationMessage = (ToggleIsMuted ? "Mute ON" : "Mute OFF");
        }

        private void OnPlayPauseClick(object sender, RoutedEventArgs e)
        {
            if (player.IsPlaying)
            {
                player.Pause();
            }
            else
            {
                player.Resume();
            }
        }

        private void OnStopClick(object sender, RoutedEventArgs e)
        {
            if (player.IsPlaying)
            {
                if (player.RecordingStatus)
                {
                    player.StopRecording();
                }

                player.Stop();
                ResetPlaybackState();
                titleText.Text = TextHelper.Empty;
            }

            EpgListItems?.Clear();
        }

        private void OnVolumeChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            int volume = (int)e.NewValue;
            player.Volume = volume;
            NotificationMessage = "Volume: " + volume;
            MainWindow2.AppSettings.Instance.Volume = e.NewValue;
        }

        private void OnFullscreenClick(object sender, RoutedEventArgs e)
        {
            ToggleFullscreen();
        }

        private void OnWindowModeClick(object sender, RoutedEventArgs e)
        {
            MainWindow2.WindowMode mode = MainWindow2.ApplyWindowMode(MainWindow2.WindowMode.NonFullscreen);
            string modeText = ((mode != MainWindow2.WindowMode.NonFullscreen) ? "Up" : "Mute");
            NotificationMessage = "Volume mode: " + modeText;
        }

        private void OnTitleBarMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            ClosePlayer();
        }

        private void OnCloseClick(object sender, RoutedEventArgs e)
        {
            ClosePlayer();
        }

        private void ii1i1i1IIlll(object sender, RoutedEventArgs e)
        {
            (FindResource("storyboard6") as Storyboard)?.Begin(playlistPanel);
        }

        private void OnPlaylistPanelToggleClick(object sender, RoutedEventArgs e)
        {
            if (playlistPanel.Visibility != Visibility.Visible)
            {
                (FindResource("storyboard0") as Storyboard)?.Begin(playlistPanel);
            }
            else if (playlistPanel.Visibility == Visibility.Visible)
            {
                (FindResource("storyboard6") as Storyboard)?.Begin(playlistPanel);
            }
        }

        private void OnAspectRatioClick(object sender, RoutedEventArgs e)
        {
            if (sender is MenuItem menuItem)
            {
                string ratio = menuItem.Header.ToString();
                if (TextHelper.IsBlank(ratio))
                {
                    return;
                }

                player.SetAspectRatio(ratio);
                CheckAspectRatio(ratio);
                NotificationMessage = $"Aspect ratio {ratio} set";
            }
        }

        private void CheckAspectRatio(string ratio)
        {
            for (int i = 0; i < aspectRatioMenu.Items.Count; i++)
            {
                if (aspectRatioMenu.Items[i] is MenuItem menuItem)
                {
                    string header = menuItem.Header.ToString();
                    menuItem.IsChecked = header == ratio;
                }
            }
        }

        public SolidColorBrush CreateBrush(string color)
        {
            return (SolidColorBrush)new BrushConverter().ConvertFrom(color);
        }

        private void ResetPlaybackState()
        {
            ScheduleClearTrackMenus();
            ToggleIsPlaying = false;
            seekSlider.Value = 0.0;
            seekSlider.Maximum = 100.0;
            MediaLoadedVisibility = Visibility.Collapsed;
            snapshotMenuItem.IsEnabled = false;
            recordMenuItem.IsChecked = false;
            recordIcon.Fill = CreateBrush("#FFFFFFFF");
            timeText.Text = "0:00:00 / 0:00:00";
            CheckAspectRatio("Stopped");
        }

        private void ClosePlayer()
        {
            isClosed = true;
            try
            {
                try
                {
                    if (player.IsPlaying)
                    {
                        player.Stop();
                    }
                }
                finally
                {
                    blankCursor?.Dispose();

                    player.MediaPaused -= OnMediaPaused;

                    player.MediaResumed -= OnMediaResumed;

                    player.MediaLoaded -= OnMediaLoaded;

                    player.MediaError -= OnMediaError;

                    player.MediaFinished -= OnMediaFinished;

                    player.MediaUnloaded -= OnMediaUnloaded;

                    player.PositionChanged -= OnPositionChanged;

                    sourceGrid.MouseDoubleClick -= OnEntryDoubleClick;

                    volumeSlider.ValueChanged -= OnVolumeChanged;

                    controlsTimer?.Stop();

                    MainWindow2.DisableDisplayFlags();
                    MainWindow2.RemoveTopPage();
                    Dispatcher?.Invoke(new Action(CompleteClose));
                }
            }
            catch (Exception ex)
            {
                Dispatcher?.InvokeAsync(delegate
                {
                    NotificationMessage = $"{ex.GetType()}: {ex.Message}";
                });
            }
        }

        private void OnPreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.OriginalSource is System.Windows.Controls.TextBox)
                return;

            System.Windows.Input.FocusManager.SetIsFocusScope(this, true);
            System.Windows.Input.FocusManager.SetFocusedElement(this, this);

            switch (e.Key)
            {
                case Key.Space:
                    OnPlayPauseClick(sender, new RoutedEventArgs());
                    e.Handled = true;
                    break;

                case Key.Escape:
                    if (windowMode != MainWindow2.WindowMode.Normal)
                    {
                        ToggleFullscreen();
                    }

                    e.Handled = true;
                    break;
                case Key.S:
                    if (windowMode != MainWindow2.WindowMode.Normal)
                    {
                        ToggleFullscreen();
                    }
                    player.Stop();
                    e.Handled = true;
                    break;
                case Key.F:
                    ToggleFullscreen();
                    e.Handled = true;
                    break;
                case Key.M:
                    OnMuteClick(sender, new RoutedEventArgs());
                    e.Handled = true;
                    break;
                case Key.P:
                    OnPlaylistClick(sender, new RoutedEventArgs());
                    e.Handled = true;
                    break;
                case Key.R:
                    if (player.IsPlaying)
                    {
                        player.Contrast = 0L;
                        player.Brightness = 0L;
                        player.Saturation = 0L;
                        NotificationMessage = "Reset video settings";
                    }

                    e.Handled = true;
                    break;
                case Key.Y:
                    if (player.IsPlaying)
                    {
                        player.Contrast += 1L;
                        NotificationMessage = $"Contrast: {player.Contrast}";
                    }

                    e.Handled = true;
                    break;
                case Key.H:
                    if (player.IsPlaying)
                    {
                        player.Contrast -= 1L;
                        NotificationMessage = $"Contrast: {player.Contrast}";
                    }

                    e.Handled = true;
                    break;
                case Key.U:
                    if (player.IsPlaying)
                    {
                        player.Brightness += 1L;
                        NotificationMessage = $"Brightness: {player.Brightness}";
                    }

                    e.Handled = true;
                    break;
                case Key.J:
                    if (player.IsPlaying)
                    {
                        player.Brightness -= 1L;
                        NotificationMessage = $"Brightness: {player.Brightness}";
                    }

                    e.Handled = true;
                    break;
                case Key.I:
                    if (player.IsPlaying)
                    {
                        player.Saturation += 1L;
                        NotificationMessage = $"Saturation: {player.Saturation}";
                    }

                    e.Handled = true;
                    break;
                case Key.K:
                    if (player.IsPlaying)
                    {
                        player.Saturation -= 1L;
                        NotificationMessage = $"Saturation: {player.Saturation}";
                    }

                    e.Handled = true;
                    break;
                case Key.O:
                    if (player.IsPlaying)
                    {
                        player.ShowInfo();
                    }

                    e.Handled = true;
                    break;
                case Key.T:
                    if (!SnapshotInProgress && player.IsPlaying)
                    {
                        SnapshotInProgress = true;
                        try
                        {
                            if (TextHelper.IsBlank(MainWindow2.AppSettings.Instance.SnapshotsLocation))
                            {
                                MainWindow2.AppSettings.Instance.SnapshotsLocation = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "torvizo player TV", "Snapshots");
                            }

                            player.TakeSnapshot(FileNameHelper.NewFilePath(MainWindow2.AppSettings.Instance.SnapshotsLocation, "Snapshot", "png"));
                            NotificationMessage = "Snapshot taken";
                        }
                        catch (Exception ex)
                        {
                            Dispatcher?.InvokeAsync(delegate
                            {
                                NotificationMessage = $"{ex.GetType()}: {ex.Message}";
                            });
                        }
                        finally
                        {
                            SnapshotInProgress = false;
                        }
                    }

                    e.Handled = true;
                    break;
                case Key.Oem2:
                    if (player.IsMediaLoaded && player.IsAddedSub)
                    {
                        player.SubDelay = 0.0;
                        NotificationMessage = "Sub delay: 0";
                    }

                    e.Handled = true;
                    break;
                case Key.OemPeriod:
                    if (player.IsMediaLoaded && player.IsAddedSub)
                    {
                        if (Keyboard.Modifiers == ModifierKeys.Control)
                        {
                            player.SubDelay += 0.1;
                            NotificationMessage = $"Sub delay: {player.SubDelay.ToString(CultureInfo.InvariantCulture)}";
                        }
                        else
                        {
                            player.SubSeek = 1;
                            NotificationMessage = "Sub seek: forward";
                        }
                    }

                    e.Handled = true;
                    break;
                case Key.OemComma:
                    if (player.IsMediaLoaded && player.IsAddedSub)
                    {
                        if (Keyboard.Modifiers == ModifierKeys.Control)
                        {
                            player.SubDelay -= 0.1;
                            NotificationMessage = $"Sub delay: {player.SubDelay.ToString(CultureInfo.InvariantCulture)}";
                        }
                        else
                        {
                            player.SubSeek = -1;
                            NotificationMessage = "Sub seek: backward";
                        }
                    }

                    e.Handled = true;
                    break;
                default:
                    if (player.IsMediaLoaded && player.IsAddedSub)
                    {
                        bool controlPressed = Keyboard.Modifiers == ModifierKeys.Control;
                        if (e.Key == Key.Right && controlPressed)
                        {
                            if (player.SubFontSize < 100)
                            {
                                player.SubFontSize++;
                                NotificationMessage = $"Sub font size: {player.SubFontSize}";
                            }
                        }
                        else if (e.Key == Key.Left && controlPressed)
                        {
                            if (player.SubFontSize > 0)
                            {
                                player.SubFontSize--;
                                NotificationMessage = $"Sub font size: {player.SubFontSize}";
                            }
                        }
                        else if (e.Key == Key.Up && controlPressed)
                        {
                            if (player.SubPos > 0)
                            {
                                player.SubPos--;
                                NotificationMessage = $"Sub position: {player.SubPos}";
                            }
                        }
                        else if (e.Key == Key.Down && controlPressed && player.SubPos < 100)
                        {
                            player.SubPos++;
                            NotificationMessage = $"Sub position: {player.SubPos}";
                        }
                    }

                    e.Handled = true;
                    break;
            }
        }

        private void OnSnapshotClick(object sender, RoutedEventArgs e)
        {
            if (!SnapshotInProgress && player.IsPlaying)
            {
                SnapshotInProgress = true;
                try
                {
                    if (TextHelper.IsBlank(MainWindow2.AppSettings.Instance.SnapshotsLocation))
                    {
                        MainWindow2.AppSettings.Instance.SnapshotsLocation = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "torvizo player TV", "Snapshots");
                    }

                    player.TakeSnapshot(FileNameHelper.NewFilePath(MainWindow2.AppSettings.Instance.SnapshotsLocation, "Snapshot", "png"));
                    NotificationMessage = "Snapshot taken";
                }
                catch (Exception ex)
                {
                    Dispatcher?.InvokeAsync(delegate
                    {
                        NotificationMessage = $"{ex.GetType()}: {ex.Message}";
                    });
                }
                finally
                {
                    SnapshotInProgress = false;
                }
            }
        }

        private void OnLoadSubtitlesClick(object sender, RoutedEventArgs e)
        {
            if (player == null || !player.IsMediaLoaded)
            {
                return;
            }

            var openFileDialog = new OpenFileDialog
            {
                Multiselect = false,
                Title = "Load subtitles (*.SRT, *.ASS) external or embedded",
                Filter = "Subtitles (*.srt;*.ass;*.ssa)|*.srt;*.ass;*.ssa"
            };

            if (openFileDialog.ShowDialog() == true)
            {
                string fileName = openFileDialog.FileName;
                player.RemoveSubtitle();
                player.AddSubtitle(fileName);
                NotificationMessage = "Loaded subtitles: " + Path.GetFileName(fileName);
            }
        }

        private void OnRecordClick(object sender, RoutedEventArgs e)
        {
            if (player.IsPlaying && !player.RecordingStatus)
            {
                OnStartRecordingClick(sender, new RoutedEventArgs());
            }
            else if (player.IsPlaying && player.RecordingStatus)
            {
                OnStopRecordingClick(sender, new RoutedEventArgs());
            }
        }

        private void OnStartRecordingClick(object sender, RoutedEventArgs e)
        {
            if (player.IsPlaying && !player.RecordingStatus)
            {
                if (TextHelper.IsBlank(MainWindow2.AppSettings.Instance.RecordingLocation))
                {
                    MainWindow2.AppSettings.Instance.RecordingLocation = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "torvizo player TV", "Recordings");
                }

                recordMenuItem.IsChecked = true;
                player.StartRecording(FileNameHelper.NewFilePath(MainWindow2.AppSettings.Instance.RecordingLocation, "Recording", "ts"));
                NotificationMessage = "Started recording";
                recordIcon.Fill = CreateBrush("#FFFF0000");
            }
        }

        private void OnStopRecordingClick(object sender, RoutedEventArgs e)
        {
            recordMenuItem.IsChecked = false;
            if (player.IsPlaying && player.RecordingStatus)
            {
                player.StopRecording();
                NotificationMessage = "Stopped recording";
                recordIcon.Fill = CreateBrush("#FFFFFFFF");
            }
        }

        private void OnAdjustClick(object sender, RoutedEventArgs e)
        {
            adjustPopup.IsOpen = !adjustPopup.IsOpen;
        }

        private void OnContrastChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            player.Contrast = (long)e.NewValue;
        }

        private void OnBrightnessChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            player.Brightness = (long)e.NewValue;
        }

        private void OnSaturationChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            player.Saturation = (long)e.NewValue;
        }

        private void OnHueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            player.Hue = (long)e.NewValue;
        }

        private void OnResetContrastClick(object sender, RoutedEventArgs e)
        {
            player.Contrast = 0L;
            contrastSlider.Value = 0.0;
        }

        private void OnResetBrightnessClick(object sender, RoutedEventArgs e)
        {
            player.Brightness = 0L;
            brightnessSlider.Value = 0.0;
        }

        private void OnResetSaturationClick(object sender, RoutedEventArgs e)
        {
            player.Saturation = 0L;
            saturationSlider.Value = 0.0;
        }

        private void OnResetHueClick(object sender, RoutedEventArgs e)
        {
            player.Hue = 0L;
            hueSlider.Value = 0.0;
        }

        private void OnPlaylistClick(object sender, RoutedEventArgs e)
        {
            if (playlistGrid.Visibility != Visibility.Visible)
            {
                playlistGrid.Visibility = Visibility.Visible;
                playlistOverlay.Visibility = Visibility.Visible;
                var storyboard = (Storyboard)FindResource("ShowAnimation");
                storyboard.Begin(playlistGrid);
                var animationTimeline = new ThicknessAnimation(new Thickness(0.0), new TimeSpan(0, 0, 0, 0, 300));
                playlistGrid.BeginAnimation(FrameworkElement.MarginProperty, animationTimeline);
                Cursor = System.Windows.Input.Cursors.Arrow;
                NotificationMessage = "Showing stream list. Press 'P' to close it.";
                TogglePlaylist = true;
            }
            else
            {
                OnHidePlaylistClick(sender, new RoutedEventArgs());
            }
        }

        private void OnPlaylistOverlayMouseUp(object sender, MouseEventArgs e)
        {
            OnHidePlaylistClick(sender, new RoutedEventArgs());
        }

        private void OnHidePlaylistClick(object sender, RoutedEventArgs e)
        {
            var storyboard = ((Storyboard)FindResource("HideAnimation")).Clone();
            storyboard.Completed += OnHidePlaylistCompleted;
            storyboard.Begin(playlistGrid);
            double hiddenMargin = -MainWindow2.AppSettings.Instance.PlaylistWidth;
            var animationTimeline = new ThicknessAnimation(new Thickness(0.0, 0.0, hiddenMargin, 0.0), new TimeSpan(0, 0, 0, 0, 300));
            playlistGrid.BeginAnimation(FrameworkElement.MarginProperty, animationTimeline);
            NotificationMessage = "Hiding stream list. Press 'P' to show it.";
        }

        private void OnSizeChanged(object sender, SizeChangedEventArgs e)
        {
            double width = e.NewSize.Width;
            recordButton.Visibility = width < 835.0 ? Visibility.Collapsed : Visibility.Visible;
            adjustButton.Visibility = width < 735.0 ? Visibility.Collapsed : Visibility.Visible;
            windowModeButton.Visibility = width < 635.0 ? Visibility.Collapsed : Visibility.Visible;
            fullscreenButton.Visibility = width < 530.0 ? Visibility.Collapsed : Visibility.Visible;
            playlistButton.Visibility = width < 450.0 ? Visibility.Collapsed : Visibility.Visible;
            muteButton.Visibility = width < 425.0 ? Visibility.Collapsed : Visibility.Visible;
            volumeSlider.Visibility = width < 330.0 ? Visibility.Collapsed : Visibility.Visible;
        }

        ~PlayerPage()
        {
            if (!isClosed)
            {
                ClosePlayer();
            }
        }

        private void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        [DebuggerNonUserCode]
        [GeneratedCode("PresentationBuildTasks", "4.0.0.0")]
        public void InitializeComponent()
        {
            if (contentLoaded)
            {
                return;
            }

            contentLoaded = true;
            var resourceLocater = new Uri("/torvizo player;component/39cadf42419fbcd6.xaml", UriKind.Relative);
            Application.LoadComponent(this, resourceLocater);
        }

        [GeneratedCode("PresentationBuildTasks", "4.0.0.0")]
        [DebuggerNonUserCode]
        internal Delegate CreateDelegate(Type delegateType, string handler)
        {
            return Delegate.CreateDelegate(delegateType, this, handler);
        }

        [DebuggerNonUserCode]
        [GeneratedCode("PresentationBuildTasks", "4.0.0.0")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        void System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target)
        {
            switch (connectionId)
            {
                case 1:
                    rootPage = (PlayerPage)target;
                    rootPage.PreviewKeyDown += OnPreviewKeyDown;
                    rootPage.SizeChanged += OnSizeChanged;
                    break;
                case 2:
                    rootGrid = (Grid)target;
                    break;
                case 3:
                    videoView = (libmpv.Host.VideoView)target;
                    videoView.Loaded += OnVideoViewLoaded;
                    break;
                case 4:
                    videoContextMenu = (ContextMenu)target;
                    break;
                case 5:
                    ((MenuItem)target).Click += OnStopClick;
                    break;
                case 6:
                    ((MenuItem)target).Click += OnPlayPauseClick;
                    break;
                case 7:
                    ((MenuItem)target).Click += OnPlaylistClick;
                    break;
                case 8:
                    ((MenuItem)target).Click += OnFullscreenClick;
                    break;
                case 9:
                    ((MenuItem)target).Click += OnSnapshotClick;
                    break;
                case 10:
                    ((MenuItem)target).Click += OnLoadSubtitlesClick;
                    break;
                case 11:
                    aspectRatioMenu = (MenuItem)target;
                    break;
                case 12:
                    ((MenuItem)target).Click += OnAspectRatioClick;
                    break;
                case 13:
                    ((MenuItem)target).Click += OnAspectRatioClick;
                    break;
                case 14:
                    ((MenuItem)target).Click += OnAspectRatioClick;
                    break;
                case 15:
                    ((MenuItem)target).Click += OnAspectRatioClick;
                    break;
                case 16:
                    ((MenuItem)target).Click += OnAspectRatioClick;
                    break;
                case 17:
                    ((MenuItem)target).Click += OnAspectRatioClick;
                    break;
                case 18:
                    ((MenuItem)target).Click += OnAspectRatioClick;
                    break;
                case 19:
                    ((MenuItem)target).Click += OnAspectRatioClick;
                    break;
                case 20:
                    ((MenuItem)target).Click += OnAspectRatioClick;
                    break;
                case 21:
                    ((MenuItem)target).Click += OnAspectRatioClick;
                    break;
                case 22:
                    snapshotMenuItem = (MenuItem)target;
                    break;
                case 23:
                    recordMenuItem = (MenuItem)target;
                    recordMenuItem.Click += OnStartRecordingClick;
                    break;
                case 24:
                    ((MenuItem)target).Click += OnStopRecordingClick;
                    break;
                case 25:
                    audioTrackMenu = (MenuItem)target;
                    break;
                case 26:
                    videoTrackMenu = (MenuItem)target;
                    break;
                case 27:
                    subtitleTrackMenu = (MenuItem)target;
                    break;
                case 28:
                    ((MenuItem)target).Click += OnPlaylistPanelToggleClick;
                    break;
                case 29:
                    ((MenuItem)target).Click += OnCloseClick;
                    break;
                case 30:
                    pageHostGrid = (Grid)target;
                    break;
                case 31:
                    overlayGrid = (Grid)target;
                    break;
                case 32:
                    titleBarGrid = (Grid)target;
                    titleBarGrid.MouseLeftButtonDown += OnTitleBarMouseLeftButtonDown;
                    break;
                case 33:
                    titleText = (TextBlock)target;
                    break;
                case 34:
                    epgToggleButton = (Button)target;
                    epgToggleButton.Click += OnEpgToggleClick;
                    break;
                case 35:
                    playlistGrid = (Grid)target;
                    break;
                case 36:
                    playlistCloseButton = (Button)target;
                    playlistCloseButton.Click += OnHidePlaylistClick;
                    break;
                case 37:
                    portalNoticeBlock = (TextBlock)target;
                    break;
                case 38:
                    portalNoticeText = (TextBlock)target;
                    break;
                case 39:
                    sourceTab = (TabItem)target;
                    break;
                case 40:
                    sourceGenreCombo = (ComboBox)target;
                    break;
                case 41:
                    sourceGrid = (DataGrid)target;
                    break;
                case 42:
                    vodTab = (TabItem)target;
                    break;
                case 43:
                    vodCategoryCombo = (ComboBox)target;
                    break;
                case 44:
                    vodGrid = (DataGrid)target;
                    break;
                case 45:
                    playlistOverlay = (Grid)target;
                    playlistOverlay.MouseUp += OnPlaylistOverlayMouseUp;
                    break;
                case 46:
                    notificationPanel = (NotificationBar)target;
                    break;
                case 47:
                    playlistPanel = (CancelKeyboardControl)target;
                    break;
                case 48:
                    epgListPanel = (EpgGuideControl)target;
                    break;
                case 49:
                    epgNotificationPanel = (EpgItemView)target;
                    break;
                case 50:
                    controlsPanel = (Grid)target;
                    break;
                case 51:
                    seekSlider = (Slider)target;
                    seekSlider.PreviewMouseDown += OnSeekSliderMouseDown;
                    seekSlider.PreviewMouseUp += OnSeekSliderMouseUp;
                    break;
                case 52:
                    timeText = (TextBlock)target;
                    break;
                case 53:
                    volumeSlider = (Slider)target;
                    break;
                case 54:
                    muteButton = (Button)target;
                    muteButton.Click += OnMuteClick;
                    break;
                case 55:
                    playPauseButton = (Button)target;
                    playPauseButton.Click += OnPlayPauseClick;
                    break;
                case 56:
                    stopButton = (Button)target;
                    stopButton.Click += OnStopClick;
                    break;
                case 57:
                    recordButton = (Button)target;
                    recordButton.Click += OnRecordClick;
                    break;
                case 58:
                    recordIcon = (System.Windows.Shapes.Path)target;
                    break;
                case 59:
                    adjustButton = (Button)target;
                    adjustButton.Click += OnAdjustClick;
                    break;
                case 60:
                    adjustPopup = (Popup)target;
                    break;
                case 61:
                    contrastSlider = (Slider)target;
                    contrastSlider.ValueChanged += OnContrastChanged;
                    break;
                case 62:
                    ((Button)target).Click += OnResetContrastClick;
                    break;
                case 63:
                    brightnessSlider = (Slider)target;
                    brightnessSlider.ValueChanged += OnBrightnessChanged;
                    break;
                case 64:
                    ((Button)target).Click += OnResetBrightnessClick;
                    break;
                case 65:
                    saturationSlider = (Slider)target;
                    saturationSlider.ValueChanged += OnSaturationChanged;
                    break;
                case 66:
                    ((Button)target).Click += OnResetSaturationClick;
                    break;
                case 67:
                    hueSlider = (Slider)target;
                    hueSlider.ValueChanged += OnHueChanged;
                    break;
                case 68:
                    ((Button)target).Click += OnResetHueClick;
                    break;
                case 69:
                    windowModeButton = (Button)target;
                    windowModeButton.Click += OnWindowModeClick;
                    break;
                case 70:
                    fullscreenButton = (Button)target;
                    fullscreenButton.Click += OnFullscreenClick;
                    break;
                case 71:
                    playlistButton = (Button)target;
                    playlistButton.Click += OnPlaylistClick;
                    break;
                default:
                    contentLoaded = true;
                    break;
            }
        }

        private bool FilterSourceEntry(object item)
        {
            return ((M3UEntry)item).Title.ToUpper().Contains(filterText.ToUpper());
        }

        private bool FilterVodEntry(object item)
        {
            return ((M3UEntry)item).Title.ToUpper().Contains(filterText.ToUpper());
        }

        private void UpdateNotification()
        {
            if (TextHelper.IsBlank(notificationMessage))
            {
                notificationPanel.Opacity = 0.0;
            }
            else
            {
                (FindResource("HideNotification") as Storyboard)?.Begin(notificationPanel);
            }
        }

        private void UpdateEpgNotification()
        {
            if (epgNotification == null)
            {
                epgNotificationPanel.Opacity = 0.0;
            }
            else
            {
                (FindResource("ShowNotification") as Storyboard)?.Begin(epgNotificationPanel);
            }
        }

        private async Task ShowMissingLibraryAsync()
        {
            await ChoicePage.ChooseWithDetailAsync(string.Format(StringTable.afk(1089882069), mpvLibraryPath), StringTable.afk(1089892084));
        }

        private void OnVideoMouseDown(object sender, MouseStateEventArgs e)
        {
            if (e.Button == MouseInput.MouseLeft)
            {
                if (e.ClickCount == 2)
                {
                    ToggleFullscreen();
                }
                else if (windowMode == MainWindow2.WindowMode.Normal)
                {
                    dragStartPoint = PointToScreen(e.Location);
                    isDragging = true;
                    mainWindow.ReleaseMouseCapture();
                }
            }
        }

        private void OnVideoMouseUp(object sender, MouseStateEventArgs e)
        {
            isDragging = false;
            if (e.Button == MouseInput.MouseRight)
            {
                videoContextMenu.IsOpen = true;
            }
        }

        private void OnVideoMouseMove(object sender, MouseStateEventArgs e)
        {
            if (isDragging)
            {
                Point point = PointToScreen(e.Location);
                mainWindow.Left = mainWindow.Left + point.X - dragStartPoint.X;
                mainWindow.Top = mainWindow.Top + point.Y - dragStartPoint.Y;
                dragStartPoint = point;
            }

            lastMouseActivity = DateTime.UtcNow;
        }

        private void OnVideoMouseLeave(object sender, EventArgs e)
        {
            lastMouseActivity = DateTime.UtcNow.Subtract(TimeSpan.FromSeconds(10.0));
        }

        private void OnControlsTimerTick(object sender, EventArgs e)
        {
            var idleTime = DateTime.UtcNow.Subtract(lastMouseActivity);
            if (idleTime.TotalMilliseconds >= 3000.0 && !playlistGrid.IsMouseOver && !controlsPanel.IsMouseOver && !overlayGrid.IsMouseOver && !videoContextMenu.IsOpen)
            {
                if (controlsPanel.Opacity != 0.0)
                {
                    videoView.VideoPanel.Cursor = blankCursor;
                    var storyboard = (Storyboard)FindResource("HideAnimation");
                    var hideStoryboard = storyboard.Clone();
                    hideStoryboard.Begin(overlayGrid);
                    hideStoryboard.Begin(controlsPanel);
                }
            }
            else if (controlsPanel.Opacity != 1.0)
            {
                videoView.VideoPanel.Cursor = System.Windows.Forms.Cursors.Arrow;
                var storyboard = (Storyboard)FindResource("ShowAnimation");
                var showStoryboard = storyboard.Clone();
                showStoryboard.Begin(overlayGrid);
                showStoryboard.Begin(controlsPanel);
            }
        }

        private void PopulateTrackMenus()
        {
            Dictionary<string, Dictionary<string, string>> trackList = player.TrackList;
            if (trackList == null || trackList.Count <= 0)
            {
                return;
            }

            if (trackList.TryGetValue("Video Track", out Dictionary<string, string> videoTracks) && videoTracks != null && videoTracks.Count > 1)
            {
                string videoTrack = player.VideoTrack;
                foreach (KeyValuePair<string, string> track in videoTracks)
                {
                    if (TextHelper.IsBlank(track.Key))
                    {
                        continue;
                    }

                    var menuItem = new MenuItem
                    {
                        Header = track.Key
                    };

                    if (videoTrack == track.Value)
                    {
                        menuItem.IsChecked = true;
                    }

                    menuItem.Click += OnVideoTrackClick;
                    videoTrackMenu.Items.Add(menuItem);
                }

                videoTrackMenu.IsEnabled = true;
            }

            if (trackList.TryGetValue("Audio Track", out Dictionary<string, string> audioTracks) && audioTracks != null && audioTracks.Count > 1)
            {
                string audioTrack = player.AudioTrack;
                foreach (KeyValuePair<string, string> track in audioTracks)
                {
                    if (TextHelper.IsBlank(track.Key))
                    {
                        continue;
                    }

                    var menuItem = new MenuItem
                    {
                        Header = track.Key
                    };

                    if (audioTrack == track.Value)
                    {
                        menuItem.IsChecked = true;
                    }

                    menuItem.Click += OnAudioTrackClick;
                    audioTrackMenu.Items.Add(menuItem);
                }

                audioTrackMenu.IsEnabled = true;
            }

            if (trackList.TryGetValue("Subtitles", out Dictionary<string, string> subtitleTracks) && subtitleTracks != null && subtitleTracks.Count > 1)
            {
                string subtitleTrack = player.SubtitleTrack;
                foreach (KeyValuePair<string, string> track in subtitleTracks)
                {
                    if (TextHelper.IsBlank(track.Key))
                    {
                        continue;
                    }

                    var menuItem = new MenuItem
                    {
                        Header = track.Key
                    };

                    if (subtitleTrack == track.Value)
                    {
                        menuItem.IsChecked = true;
                    }

                    menuItem.Click += OnSubtitleTrackClick;
                    subtitleTrackMenu.Items.Add(menuItem);
                }

                subtitleTrackMenu.IsEnabled = true;
            }
        }

        private void ClearTrackMenus()
        {
            int count = videoTrackMenu.Items.Count;
            if (count > 0)
            {
                for (int i = 0; i < count; i++)
                {
                    if (videoTrackMenu.Items[i] is MenuItem menuItem)
                    {
                        menuItem.Click -= OnVideoTrackClick;
                    }
                }

                videoTrackMenu.Items.Clear();
                videoTrackMenu.IsEnabled = false;
            }

            count = audioTrackMenu.Items.Count;
            if (count > 0)
            {
                for (int j = 0; j < count; j++)
                {
                    if (audioTrackMenu.Items[j] is MenuItem menuItem)
                    {
                        menuItem.Click -= OnAudioTrackClick;
                    }
                }

                audioTrackMenu.Items.Clear();
                audioTrackMenu.IsEnabled = false;
            }

            count = subtitleTrackMenu.Items.Count;
            if (count > 0)
            {
                for (int k = 0; k < count; k++)
                {
                    if (subtitleTrackMenu.Items[k] is MenuItem menuItem)
                    {
                        menuItem.Click -= OnSubtitleTrackClick;
                    }
                }

                subtitleTrackMenu.Items.Clear();
                subtitleTrackMenu.IsEnabled = false;
            }
        }

        private void ApplyMediaUnloaded()
        {
            ResetPlaybackState();
        }

        private void ApplyMediaFinished()
        {
            ResetPlaybackState();
        }

        private void ApplyMediaLoaded()
        {
            snapshotMenuItem.IsEnabled = true;
            ToggleIsPlaying = true;
            MediaLoadedVisibility = Visibility.Visible;
            if (currentEpgItem != null)
            {
                EpgNotification = currentEpgItem;
            }
        }

        private void ApplyMediaResumed()
        {
            if (!ToggleIsPlaying)
            {
                ToggleIsPlaying = true;
                NotificationMessage = "Voucher available; Teletext service running";
            }
        }

        private void ApplyMediaPaused()
        {
            if (ToggleIsPlaying)
            {
                ToggleIsPlaying = false;
                NotificationMessage = "No more voucher; Teletext service stopped";
            }
        }

        private void OnSeekTimerTick(object sender, EventArgs e)
        {
            Dispatcher?.Invoke(ApplySeekPosition);
        }

        private void ApplySeekPosition()
        {
            player.Position = TimeSpan.FromSeconds(seekSlider.Value);
        }

        private void OnHidePlaylistCompleted(object sender, EventArgs e)
        {
            playlistGrid.Visibility = Visibility.Collapsed;
            playlistOverlay.Visibility = Visibility.Collapsed;
            TogglePlaylist = false;
        }

        private sealed partial class ComboSelectContext
        {
            public string tagId;

            public ArcsTogglePage loadingPage;

            public PlayerPage owner;

            internal async Task LoadGenreAsync()
            {
                PortalResponse portalData;
                if (tagId == "*")
                {
                    portalData = await PortalApi.GetAllChannelsAsync(owner.PortalAddress, tagId, owner.PortalMac, owner.PortalToken, owner.PortalProfile);
                }
                else
                {
                    portalData = await PortalApi.GetGenreChannelsAsync(owner.PortalAddress, tagId, owner.PortalMac, owner.PortalToken, owner.PortalProfile);
                }

                if (portalData.GetItems() != null && portalData.GetItems().Count > 0)
                {
                    owner.Dispatcher?.Invoke(delegate
                    {
                        owner.SourceCollectionView = new ListCollectionView(portalData.GetItems());
                    });
                }
                else
                {
                    if (tagId == "*")
                    {
                        portalData = await PortalApi.GetAllChannelsAsync(owner.PortalAddress, tagId, owner.PortalMac, TextHelper.Empty, owner.PortalProfile);
                    }
                    else
                    {
                        portalData = await PortalApi.GetGenreChannelsAsync(owner.PortalAddress, tagId, owner.PortalMac, TextHelper.Empty, owner.PortalProfile);
                    }

                    if (portalData.GetItems() != null && portalData.GetItems().Count > 0)
                    {
                        owner.PortalToken = portalData.GetText();
                        owner.Dispatcher?.Invoke(delegate
                        {
                            owner.SourceCollectionView = new ListCollectionView(portalData.GetItems());
                        });
                    }
                }

                owner.Dispatcher?.Invoke(new Action(FinishGenreLoad), DispatcherPriority.Send);
            }
        }
    }
}
