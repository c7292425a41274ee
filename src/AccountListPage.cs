using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using belreren.Classes;
using belreren.M3U.Models;

namespace App.Views
{
    public sealed partial class AccountListPage : Page
    {
        private readonly AccountListPanel accountPanel;

        private readonly List<AccountTile> tiles = new List<AccountTile>();

        private readonly List<AccountCard> cards = new List<AccountCard>();

        public AccountListPage()
        {
            this.InitializeComponent();
            this.accountPanel = new AccountListPanel(this);
        }

        /// <summary>
        /// The search view is installed before the account view is applied. The empty notice is
        /// then faded and hidden once its animation completes.
        /// </summary>
        private async void OnGridLoaded(object sender, RoutedEventArgs e)
        {
            var loginPage = new LoginPage();
            loginPage.SetTitle("/assets/icons/search.png");
            loginPage.SetContent(this.accountPanel);
            loginPage.SetSearchHandler(this.OnSearchTextChanged);
            MainWindow2.ShowSearchView(loginPage);
            await this.accountPanel.ApplyAccountViewAsync(true);
            var storyboard = (Storyboard)this.FindResource("HideAnimation");
            // A clone is used, so the handler attached here does not accumulate on the shared
            // resource.
            var clone = storyboard.Clone();
            clone.Completed += this.OnNoticeHidden;
            clone.Begin(this.EmptyNotice);
        }

        public async Task LoadAccountsAsync()
        {
            // Both collections and both panels are cleared together, so a reload never leaves
            // cards and tiles from an earlier load behind.
            this.cards.Clear();
            this.tiles.Clear();
            this.GridPanel.Children.RemoveRange(0, this.GridPanel.Children.Count);
            this.ListPanel.Children.RemoveRange(0, this.ListPanel.Children.Count);
            var accounts = await AccountService.GetAccountsAsync();
            // Each card is added through its own Invoke, with a 10 ms pause between accounts. This
            // lets the UI render and animate cards one at a time instead of blocking on a single
            // long batch. The list panel is shown only after the last card has been added.
            await Task.Run(() =>
            {
                foreach (var account in accounts)
                {
                    this.Dispatcher?.Invoke(new Action(() => this.AddAccountCard(account)), DispatcherPriority.Send);
                    Thread.Sleep(10);
                }
                this.Dispatcher?.Invoke(new Action(this.ShowListPanel), DispatcherPriority.Send);
            });
        }

        public async Task RefreshAccountTilesAsync()
        {
            this.cards.Clear();
            this.tiles.Clear();
            this.GridPanel.Children.RemoveRange(0, this.GridPanel.Children.Count);
            this.ListPanel.Children.RemoveRange(0, this.ListPanel.Children.Count);
            var accounts = await AccountService.GetAccountsAsync();
            // The size is read once, before the background loop starts, so every tile in one
            // refresh gets the same size.
            var tileSize = MainWindow2.AppSettings.Instance.AccountSize;
            await Task.Run(() =>
            {
                foreach (var account in accounts)
                {
                    // The tiles follow the same staggered, one-Invoke-per-item pattern as
                    // LoadAccountsAsync.
                    this.Dispatcher?.Invoke(new Action(() => this.AddAccountTile(account, tileSize)), DispatcherPriority.Send);
                    Thread.Sleep(10);
                }
                this.Dispatcher?.Invoke(new Action(this.ShowGridPanel), DispatcherPriority.Send);
            });
        }

        private async void OpenAccount(Account account)
        {
            var loadingPage = new ArcsTogglePage();
            MainWindow2.ShowPage(loadingPage);
            await Task.Run(async () =>
            {
                // This runs on a pool thread, so every UI change below is sent through the
                // Dispatcher at Send priority.
                var playlist = await FetchPlaylistAsync(account);
                this.Dispatcher?.Invoke(new Action(() =>
                {
                    // The loading page is closed before either branch runs, so it disappears
                    // whether the fetch succeeded or failed.
                    loadingPage.IsArcsActive = false;
                    MainWindow2.RemoveTopPage();
                }), DispatcherPriority.Send);

                // Playback starts only when the result has at least one entry. Anything else goes
                // to the error prompt below.
                if (playlist != null && playlist.GetItems().Count > 0)
                {
                    this.Dispatcher?.Invoke(new Action(() =>
                    {
                        // The forced full collection runs just before the player page is built, so
                        // memory from earlier pages is reclaimed first.
                        GC.Collect(GC.MaxGeneration, GCCollectionMode.Forced);
                        MainWindow2.ShowPage(new PlayerPage(account, playlist));
                    }), DispatcherPriority.Send);
                    return;
                }
                // A failed result with no message is given the fallback text, so the prompt never
                // shows an empty message.
                if (playlist != null && TextHelper.IsBlank(playlist.GetText()))
                {
                    playlist.SetText(StringTable.afk(1089881236));
                }
                if (playlist != null && this.Dispatcher != null)
                {
                    // Invoke returns the Task of the async lambda, and awaiting it keeps this pool
                    // task open until the prompt is dismissed.
                    await this.Dispatcher.Invoke(new Func<Task>(async () =>
                    {
                        await ChoicePage.ChooseWithDetailAsync(playlist.GetText(), "manager");
                    }), DispatcherPriority.Send);
                }
            });
        }

        /// <summary>
        /// Returns a result in every case and never throws: a login result with the downloaded
        /// content, the portal result when it has entries, or an error result. The error result has
        /// empty entry lists and a null content, so callers can tell failure by the entry count and
        /// read the message through GetText().
        /// </summary>
        private static async Task<PortalResponse> FetchPlaylistAsync(Account account)
        {
            try
            {
                await Task.Delay(50);
                // A blank Mac selects the login path through player_api.php and get.php. Any other
                // value selects the device-address portal path.
                if (TextHelper.IsBlank(account.Mac))
                {
                    var uri = new Uri(TextHelper.TrimOrEmpty(account.Address));
                    var scheme = uri.Scheme == Uri.UriSchemeHttps ? Uri.UriSchemeHttps : Uri.UriSchemeHttp;
                    var server = string.Format("{0}://{1}:{2}", scheme, uri.Host, uri.Port);
                    var username = Uri.EscapeDataString(account.Username ?? TextHelper.Empty);
                    var password = Uri.EscapeDataString(account.Password ?? TextHelper.Empty);
                    var apiUrl = string.Format("{0}/player_api.php?username={1}&password={2}", server, username, password);
                    var client = new ChannelClient();
                    var isAuthorized = await client.CheckAccountAsync(apiUrl);
                    // If this check is false the method falls through to the generic error result
                    // at the end rather than returning here.
                    if (isAuthorized)
                    {
                        var playlistUrl = string.Format("{0}/get.php?username={1}&password={2}", server, username, password);
                        var content = await client.DownloadPlaylistAsync(playlistUrl);
                        return new PortalResponse(TextHelper.Empty, client.GetEntries(), new List<M3UEntry>(), content, 'P', null);
                    }
                }
                else
                {
                    var deviceId = MacTokens.DeviceId(account.Mac);
                    var deviceId2 = MacTokens.DeviceId2(account.Mac);
                    var serialNumber = MacTokens.SerialNumber(account.Mac, deviceId);
                    var result = await PortalApi.LoginAsync(
                        TextHelper.TrimOrEmpty(account.Address),
                        TextHelper.TrimOrEmpty(account.Mac),
                        new PortalRequest(deviceId, TextHelper.Empty, deviceId2, TextHelper.Empty, serialNumber));
                    // A portal reply with no entries is treated as a failure and also falls
                    // through to the generic error result.
                    if (result != null && result.GetItems().Count > 0)
                    {
                        return result;
                    }
                }
            }
            catch (Exception ex)
            {
                var message = TextHelper.TrimOrEmpty(ex.Message);
                // Messages longer than 70 characters are only touched when a space occurs within
                // the first 70. That first space is removed and put back as a single space, so the
                // text length stays the same.
                if (message.Length > 70)
                {
                    var head = message.Substring(0, 70);
                    var index = head.IndexOf(' ');
                    if (index != -1)
                    {
                        message = message.Substring(0, index) + " " + message.Substring(index + 1);
                    }
                }
                return new PortalResponse(message, new List<M3UEntry>(), new List<M3UEntry>(), null, '0', null);
            }
            return new PortalResponse(StringTable.afk(1089881236), new List<M3UEntry>(), new List<M3UEntry>(), null, '0', null);
        }

        public static void RefreshCurrentPage()
        {
            // Nothing happens when the main window or its frame content is null. The cast assumes
            // the frame currently shows this page.
            var mainWindow = (MainWindow2)Application.Current.MainWindow;
            ((AccountListPage)mainWindow?.transitionFrame.Content)?.FadeListPanel();
        }

        private void FadeListPanel()
        {
            var storyboard = (Storyboard)this.FindResource("HideAnimation");
            var clone = storyboard.Clone();
            clone.Completed += this.OnListPanelFaded;
            clone.Begin(this.ListPanel);
        }

        private async void RemoveAccount(Account account, FrameworkElement anchor)
        {
            var args = new ActivationArgs { Owner = this, Anchor = anchor, Account = account };
            // The account is deleted only after an explicit Yes. The element fades out only after
            // the deletion has been awaited.
            var choice = await ChoicePage.ChooseWithModeAsync("Remove order", "Remove this account?", ServerRegion.Default);
            if (choice != LoginResult.Yes)
            {
                return;
            }
            await AccountService.RemoveAccountAsync(args.Account);
            var storyboard = (Storyboard)this.FindResource("HideAnimation");
            var clone = storyboard.Clone();
            clone.Completed += args.OnAccountFaded;
            clone.Begin(args.Anchor);
        }

        /// <summary>
        /// Matching is case-insensitive because both sides are upper-cased. Every item is first
        /// made visible, so clearing the search restores the full set. The casts in both loops
        /// assume each panel holds only its own item type.
        /// </summary>
        private void ApplyFilter(string text)
        {
            if (this.accountPanel.IsAccountView)
            {
                foreach (AccountTile tile in this.GridPanel.Children)
                {
                    tile.Visibility = Visibility.Visible;
                    if (!tile.GetAccount().Name.ToUpper().Contains(text.ToUpper()))
                    {
                        tile.Visibility = Visibility.Collapsed;
                    }
                }
            }
            else
            {
                foreach (AccountCard card in this.ListPanel.Children)
                {
                    card.Visibility = Visibility.Visible;
                    if (!card.GetAccount().Name.ToUpper().Contains(text.ToUpper()))
                    {
                        card.Visibility = Visibility.Collapsed;
                    }
                }
            }
        }

        public async void SignInAsync(Account account)
        {
            SessionInfo info;
            // A blank username or password opens AccountEditPage. Otherwise AccountEditPage2 is
            // used.
            if (TextHelper.IsBlank(account.Username) || TextHelper.IsBlank(account.Password))
            {
                info = await AccountEditPage.OpenAccountAsync(account);
            }
            else
            {
                info = await AccountEditPage2.ShowDialogAsync(account);
            }
            // Any action but Save abandons the sign-in without saving.
            if (info.GetAction() != AccountAction.Save)
            {
                return;
            }
            await Task.Run(async () =>
            {
                await AccountService.UpdateAccountAsync(account, info);
                // The cached delegate is created on first use and reused afterwards. It runs at
                // Background priority, after the account has been saved.
                Application.Current.Dispatcher?.Invoke(
                    DelegateCache.ShowAction ?? (DelegateCache.ShowAction = new Action(DelegateCache.Instance.ShowAccountList)),
                    DispatcherPriority.Background);
            });
        }

        public void AnimateGridVisibility(bool visible)
        {
            var args = new GridFadeArgs { Owner = this, Visible = visible };
            args.Storyboard = (Storyboard)this.FindResource("HideAnimation");
            var clone = args.Storyboard.Clone();
            clone.Completed += args.OnGridFaded;
            clone.Begin(this.GridPanel);
        }

        public void PlayGridFade()
        {
            var context = new GridFadeContext { Owner = this };
            context.Storyboard = (Storyboard)this.FindResource("HideAnimation");
            var clone = context.Storyboard.Clone();
            clone.Completed += context.OnGridFaded;
            clone.Begin(this.GridPanel);
        }

        public void AnimateListVisibility(bool visible)
        {
            var args = new ListFadeArgs { Owner = this, Visible = visible };
            args.Storyboard = (Storyboard)this.FindResource("HideAnimation");
            var clone = args.Storyboard.Clone();
            clone.Completed += args.OnListFaded;
            clone.Begin(this.ListPanel);
        }

        public void PlayListFade()
        {
            var context = new ListFadeContext { Owner = this };
            context.Storyboard = (Storyboard)this.FindResource("HideAnimation");
            var clone = context.Storyboard.Clone();
            clone.Completed += context.OnListFaded;
            clone.Begin(this.ListPanel);
        }

        /// <summary>
        /// The size is stored in the settings first, so tiles built on later refreshes pick up the
        /// same value. Each tile is kept square.
        /// </summary>
        public void ApplyTileSize(double size)
        {
            MainWindow2.AppSettings.Instance.AccountSize = size;
            foreach (AccountTile tile in this.GridPanel.Children)
            {
                tile.Height = size;
                tile.Width = size;
            }
        }

        private void OnSearchTextChanged(object sender, TextChangedEventArgs e)
        {
            this.ApplyFilter(MainWindow2.GetSearchText());
        }

        private void OnNoticeHidden(object sender, EventArgs e)
        {
            this.EmptyNotice.Visibility = Visibility.Hidden;
        }

        private void ShowListPanel()
        {
            var storyboard = (Storyboard)this.FindResource("ShowAnimation");
            storyboard.Begin(this.ListPanel);
        }

        private void ShowGridPanel()
        {
            var storyboard = (Storyboard)this.FindResource("ShowAnimation");
            storyboard.Begin(this.GridPanel);
        }

        private void OnListPanelFaded(object sender, EventArgs e)
        {
            var storyboard = (Storyboard)this.FindResource(StringTable.afk(1089895044));
            storyboard.Begin(this.ListPanel);
        }

        /// <summary>
        /// Cards start fully transparent, and ShowAnimation fades them in once they are attached.
        /// Each card has three actions: its actions grid removes, its footer signs in, and its
        /// details open playback.
        /// </summary>
        private void AddAccountCard(Account account)
        {
            var card = new AccountCard(account)
            {
                Height = 60.0,
            };
            card.ActionsGrid.MouseUp += (sender, e) => this.RemoveAccount(account, card);
            card.FooterGrid.MouseUp += (sender, e) => this.SignInAsync(account);
            card.Opacity = 0.0;
            card.DetailsGrid.MouseLeftButtonUp += (sender, e) => this.OpenAccount(account);
            this.ListPanel.Children.Add(card);
            this.cards.Add(card);
            var storyboard = (Storyboard)this.FindResource("ShowAnimation");
            storyboard.Begin(card);
        }

        /// <summary>
        /// Tiles start fully transparent and fade in the same way. The top grid removes, the badge
        /// signs in, and the actions grid opens playback.
        /// </summary>
        private void AddAccountTile(Account account, double tileSize)
        {
            var tile = new AccountTile(account)
            {
                Height = tileSize,
                Width = tileSize,
            };
            tile.TopGrid.MouseUp += (sender, e) => this.RemoveAccount(account, tile);
            tile.BadgeGrid.MouseUp += (sender, e) => this.SignInAsync(account);
            tile.Opacity = 0.0;
            tile.ActionsGrid.MouseLeftButtonUp += (sender, e) => this.OpenAccount(account);
            this.GridPanel.Children.Add(tile);
            this.tiles.Add(tile);
            var storyboard = (Storyboard)this.FindResource("ShowAnimation");
            storyboard.Begin(tile);
        }

        private sealed partial class DelegateCache
        {
            public static Action ShowAction;

            public static Func<AccountTile, string> TileNameSelector;

            public static Func<AccountTile, string> TileKeySelector;

            public static Func<AccountCard, string> RowNameSelector;

            public static Func<AccountCard, string> RowKeySelector;

            public static readonly DelegateCache Instance = new DelegateCache();
        }

        private sealed partial class ActivationArgs
        {
            public FrameworkElement Anchor;

            public Account Account;

            public AccountListPage Owner;

            public Predicate<AccountTile> FindTile;

            public Predicate<AccountCard> FindRow;
        }

        private sealed partial class GridFadeContext
        {
            public Storyboard Storyboard;

            public AccountListPage Owner;
        }

        private sealed partial class GridFadeArgs
        {
            public bool Visible;

            public Storyboard Storyboard;

            public AccountListPage Owner;
        }

        private sealed partial class ListFadeArgs
        {
            public bool Visible;

            public Storyboard Storyboard;

            public AccountListPage Owner;
        }

        private sealed partial class ListFadeContext
        {
            public Storyboard Storyboard;

            public AccountListPage Owner;
        }
    }
}
