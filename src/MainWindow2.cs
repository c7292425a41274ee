/*
 * Runs the main window: a stack of pages, an overlay frame whose content is swapped, a side
 * results panel with a search box, and three window modes. Static helpers look up
 * Application.Current.MainWindow as MainWindow2, so other code can drive the window without
 * holding a reference to it. Start-up loads the settings, sizes and centers the window, pings for
 * a network, may run the updater, and then shows the account list. Most visual changes play named
 * storyboards from resources. Entering full screen or compact mode stores the normal geometry in a
 * snapshot, which is restored on the way back to Normal and is also read when the window closes.
 */
namespace App.Views {
    using belreren.Classes;
    using belreren.Config;
    using belreren.SVPweb;
    using System;
    using System.CodeDom.Compiler;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Linq;
    using System.Net.NetworkInformation;
    using System.Runtime.CompilerServices;
    using System.Runtime.Versioning;
    using System.Threading;
    using System.Threading.Tasks;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Documents;
    using System.Windows.Ink;
    using System.Windows.Input;
    using System.Windows.Markup;
    using System.Windows.Media.Animation;
    using System.Windows.Media.Effects;
    using System.Windows.Threading;

    /// <summary>
    /// Interaction logic for MainWindow2.xaml
    /// </summary>
    public sealed partial class MainWindow2 : Window, IComponentConnector {
        /// <summary>
        /// Current mode. SetWindowMode is its only writer, and ApplyWindowMode reports it back to
        /// callers.
        /// </summary>
        private WindowMode windowStatus = WindowMode.Normal;

        /// <summary>
        /// Holds the geometry from before a special mode. It is non-null only while the mode is
        /// FullScreen or NonFullscreen.
        /// </summary>
        private WindowSnapshot normalSnapshot = null;

        /// <summary>
        /// Static, so the static helpers and other code reach the same settings object. Its
        /// Instance supplies Height, Width and AutoUpdate.
        /// </summary>
        public static SettingsMng AppSettings;

        /// <summary>
        /// Tells ToggleResultsPanel and SetSidePanelFrom whether the results panel is open.
        /// </summary>
        private bool resultsPanelOpen;

        /// <summary>
        /// The view handler now attached to searchTextBox.TextChanged. It is kept so
        /// SetSidePanelFrom can detach it before attaching the next one; otherwise handlers from
        /// earlier views would keep firing.
        /// </summary>
        private TextChangedEventHandler searchTextChangedHandler;

        /// <summary>
        /// Plain holder of window geometry. Only the NonFullscreen case fills Left and Top; a
        /// FullScreen snapshot leaves them at 0.
        /// </summary>
        private sealed class WindowSnapshot {
            private double width;
            private double height;
            private WindowState windowState;
            private double top;

            public double GetWidth() => width;
            public void SetWidth(double value) => width = value;

            public double GetHeight() => height;
            public void SetHeight(double value) => height = value;

            public WindowState GetWindowState() => windowState;
            public void SetWindowState(WindowState value) => windowState = value;

            public double Left {
                get; set;
            }

            public double GetTop() => top;
            public void SetTop(double value) => top = value;
        }

        public MainWindow2() {
            InitializeComponent();

            // AppSettings is static and is replaced each time a window is constructed.
            AppSettings = new SettingsMng();
            // Settings must be loaded before SetSizeAndPosition reads Height and Width from them.
            AppSettings.LoadConfig();

            this.Closing += MainWindow_Closing;
            this.SetSizeAndPosition();
        }

        private void MainWindow_Closing(object sender, System.ComponentModel.CancelEventArgs e) {
            // Only the size is persisted. Position is not saved, because it is recomputed by
            // centering at start-up. In a special mode the normal size stands in the snapshot.
            Window mainWindow = Application.Current.MainWindow;
            if (mainWindow != null) {
                // In a special mode the snapshot wins. For example, with a snapshot width of 800
                // in full screen, 800 is saved and not the maximized width.
                AppSettings.Instance.Height = normalSnapshot?.GetHeight() ?? mainWindow.Height;
                AppSettings.Instance.Width = normalSnapshot?.GetWidth() ?? mainWindow.Width;
            }


            AppSettings.SaveConfig();
        }

        /// <summary>
        /// The ping runs on the thread pool so the UI thread stays responsive. With no network the
        /// method stops after NoNetworkPage, so neither the updater nor the account list runs.
        /// </summary>
        private async void MainWindow_Loaded(object sender, RoutedEventArgs e) {

            if (!await Task.Run(IsNetworkAvailable))
            {
                ShowPage(new NoNetworkPage());
                return;
            }

            if (AppSettings.Instance.AutoUpdate)
            {
                Updater.CheckAndAutoUpdate();
                // The update is awaited, so the account list appears only after it finishes.
                await Updater.Update();
            }

            ShowOverlayElement(new AccountListPage());
        }

        /// <summary>
        /// FindResource throws if the key is missing. The null check only covers a resource of
        /// another type.
        /// </summary>
        private void Animate(string resourceKey, FrameworkElement target) {
            Storyboard storyboard = this.FindResource(resourceKey) as Storyboard;
            storyboard?.Begin(target);
        }

        private void MenuOverlay_MouseUp(object sender, MouseButtonEventArgs e) {
            HideMenu();
        }

        private void ShowMenu(object sender, MouseButtonEventArgs e) {
            menuOverlay.Visibility = Visibility.Visible;
            this.Animate("MaximizeButtonOut", menuPanel);
            this.Animate("MaximizeWindowIn", menuOverlay);
            // Opening the menu also closes the search input.
            CloseSearch(null, new RoutedEventArgs());
        }

        private void SetSizeAndPosition() {
            Window mainWindow = Application.Current.MainWindow;
            if (mainWindow != null) {
                mainWindow.Height = AppSettings.Instance.Height;
                mainWindow.Width = AppSettings.Instance.Width;
                Rect workArea = SystemParameters.WorkArea;
                // Centers in the work area. Example: a work area 1920 wide starting at 0 and a
                // width of 800 give Left = (1920 - 800) / 2 + 0 = 560.
                mainWindow.Left = ((workArea.Width - Width) / 2.0) + workArea.Left;
                mainWindow.Top = ((workArea.Height - Height) / 2.0) + workArea.Top;
            }
      
        }

    

        /// <summary>
        /// 检测网络连接状态。
        /// </summary>
        public static bool IsNetworkAvailable() {
            using Ping ping = new Ping();
            string hostNameOrAddress = "8.8.8.8";
            // One ping with Ping's default timeout. Any exception, such as a missing network
            // stack, counts as unavailable.
            try {
                return ping.Send(hostNameOrAddress).Status == IPStatus.Success;
            } catch {
                return false;
            }
        }

        private void HideMenu() {
            this.Animate("MaximizeButtonIn", menuPanel);
            this.Animate("MaximizeWindowOut", menuOverlay);
            // Hides the overlay at once, right after the fade-out storyboard starts.
            menuOverlay.Visibility = Visibility.Hidden;
         }
        private void ShowSearchInput(object sender, MouseButtonEventArgs e) {
            this.Animate("InputButtonOut", searchOverlay);
            this.Animate("MaximizeWindowIn", searchOverlay);
            this.Animate("InputTextIn", searchArea);
            searchTextBox.Focus();
        }
        private async void CloseSearch(object sender, RoutedEventArgs e) {
            this.Animate("InputButtonIn", searchOverlay);
            this.Animate("MaximizeWindowOut", searchOverlay);
            this.Animate("InputTextOut", searchArea);
            // The text is cleared about 500 ms after the closing animations start, through a
            // sleeping pool thread.
            await Task.Run(() => ClearSearchTextLater());
        }
        private void ToggleResultsPanel(object sender, MouseButtonEventArgs e) {
            if (resultsPanelOpen) {
                this.Animate("ContextButtonOut", sidePanel);
                Storyboard storyboard = (Storyboard)this.FindResource("MaximizeWindowOut");
                Storyboard clone = storyboard.Clone();

                // The handler goes on a clone, so the shared resource storyboard never collects
                // Completed handlers and fires only for this run.
                clone.Completed += SidePanelOut_Completed;

                clone.Begin(resultsPanel);
                // resultsPanelOpen records whether the results panel is open, so each click
                // alternates between opening and closing it.
                resultsPanelOpen = false;
            } else {
                int childWidth;
                double margin = 20.0;
                // The margin makes room for a single hosted child. An ActualWidth of 300 gives
                // 320. A fractional width such as 300.5 fails int.TryParse, and the margin stays
                // at 20.
                if (resultsHost.Children.Count == 1 && int.TryParse(resultsHost.Children[0].GetValue(FrameworkElement.ActualWidthProperty).ToString(), out childWidth)) {
                    margin = childWidth + 20;
                }

                var thicknessAnimation = new ThicknessAnimation(new Thickness(0.0, 0.0, margin, 0.0), new Duration(new TimeSpan(0, 0, 0, 0, 250)));
                sidePanel.BeginAnimation(FrameworkElement.MarginProperty, thicknessAnimation);
                resultsPanel.Visibility = Visibility.Visible;
                this.Animate("ContextButtonIn", resultsPanel);
                resultsPanelOpen = true;
            }
        }

        /// <summary>
        /// 更改窗口模式
        /// </summary>
        public static WindowMode ApplyWindowMode(WindowMode setStatus) {
            // Returns the mode that results. If the main window is missing or is not a
            // MainWindow2, nothing changes and Normal is returned.
            MainWindow2 mainWindow = Application.Current?.MainWindow as MainWindow2;
            mainWindow?.SetWindowMode(setStatus);
            return mainWindow?.windowStatus ?? WindowMode.Normal;
        }

        public void SetWindowMode(WindowMode setStatus) {
            // Asking for the current mode again toggles back to Normal. For example, FullScreen
            // while in FullScreen restores the normal window.
            if (windowStatus == setStatus) {
                setStatus = WindowMode.Normal;
            }

            // 若当前为normal模式并且set模式也为normal模式，不执行任何操作
            if (windowStatus == WindowMode.Normal && setStatus == WindowMode.Normal) {
                return;
            }

            // 若当前为fullscreen，set模式为non-fullscreen，先设置为normal，再执行set
            // 若当前为non-fullscreen，set模式为fullscreen，先设置为normal，再执行set
            if ((windowStatus == WindowMode.FullScreen && setStatus == WindowMode.NonFullscreen) || (windowStatus == WindowMode.NonFullscreen && setStatus == WindowMode.FullScreen)) {
                // The recursive call restores the window and clears the snapshot first, so the new
                // mode snapshots the real normal geometry and not the other special mode's.
                SetWindowMode(WindowMode.Normal);
            }

            // Leaving compact mode puts the window back at its stored position. After the
            // recursive call above, windowStatus is already Normal, so this is skipped.
            if (windowStatus == WindowMode.NonFullscreen) {
                Top = normalSnapshot.GetTop();
                Left = normalSnapshot.Left;
            }

            switch (setStatus) {

                case WindowMode.FullScreen: {
                        WindowSnapshot snapshot = new WindowSnapshot();
                        snapshot.SetWidth(Width);
                        snapshot.SetHeight(Height);
                        snapshot.SetWindowState(WindowState);
                        normalSnapshot = snapshot;
                        // The window is collapsed while the style, resize mode and state change,
                        // and is shown again once all four are set.
                        Visibility = Visibility.Collapsed;

                        Topmost = true;
                        WindowStyle = WindowStyle.None;
                        ResizeMode = ResizeMode.NoResize;
                        WindowState = WindowState.Maximized;

                        Visibility = Visibility.Visible;
                    }
                    break;
                case WindowMode.NonFullscreen: {
                        WindowSnapshot snapshot = new WindowSnapshot();
                        snapshot.SetWidth(Width);
                        snapshot.SetHeight(Height);
                        snapshot.SetWindowState(WindowState);
                        snapshot.Left = Left;
                        snapshot.SetTop(Top);
                        normalSnapshot = snapshot;
                        WindowStyle = WindowStyle.None;
                        WindowState = WindowState.Normal;
                        MinWidth = 640.0;
                        Width = 640.0;
                        MinHeight = 360.0;
                        Height = 360.0;
                        // Docks the window near the top-right corner of the primary screen. With a
                        // width of 1920 it goes to Left = 1920 - 640 - 20 = 1260 and Top = 20.
                        Left = SystemParameters.PrimaryScreenWidth - Width - 20.0;
                        Top = 20.0;

                        ResizeMode = ResizeMode.NoResize;
                        Topmost = true;                        
                    }
                    break;
                // Requires a snapshot in normalSnapshot. One always exists here, because Normal is
                // reached only when the current mode is not Normal, and both other modes store
                // one. The snapshot is dropped once it is applied.
                case WindowMode.Normal: {
                        WindowState = normalSnapshot.GetWindowState();
                        Topmost = false;
                        // The minimums are lowered from the compact 640x360 before the stored size
                        // is applied, so a smaller normal size is not clamped up to them.
                        MinHeight = 150.0;
                        MinWidth = 300.0;
                        Height = normalSnapshot.GetHeight();
                        Width = normalSnapshot.GetWidth();
                        ResizeMode = ResizeMode.CanResize;
                        WindowStyle = WindowStyle.SingleBorderWindow;
                        normalSnapshot = null;
                    }
                    break;
            }

            windowStatus = setStatus;
        }

        public static string GetSearchText() {
            // The direct cast throws if the main window is of another type, and the method returns
            // null when there is no main window.
            return ((MainWindow2)Application.Current.MainWindow)?.searchTextBox.Text;
        }

        public static void ShowPage(Page page) {
            ((MainWindow2)Application.Current.MainWindow)?.AnimateToSwitchContentFrom(page);
        }

        public static void RemoveTopPage() {
            ((MainWindow2)Application.Current.MainWindow)?.DestroyCurrentUserControl();
        }

        public static void ClearPages() {
            ((MainWindow2)Application.Current.MainWindow)?.DestroyAllUserControls();
        }

        public static void ShowOverlayElement(FrameworkElement element) {
            ((MainWindow2)Application.Current.MainWindow)?.SetContentControlContent(element);
            // Every overlay change also resets the side panel with a fresh LoginPage.
            ShowSearchView(new LoginPage());
        }

        public static void HideBlurOverlay() {
            var mainWindow = Application.Current.MainWindow as MainWindow2;

            if (mainWindow != null) mainWindow.overlayGrid.Visibility = Visibility.Collapsed;
        }

        public static void ShowBlurOverlay() {
            var mainWindow = Application.Current.MainWindow as MainWindow2;

            if (mainWindow != null) mainWindow.overlayGrid.Visibility = Visibility.Visible;
        }

        public static void ShowSearchView(LoginPage view) {
            MainWindow2 mainWindow = Application.Current.MainWindow as MainWindow2;
            mainWindow?.SetSidePanelFrom(view);
        }

        /// <summary>
        /// Fades the results panel out and marks it closed, then rebuilds the panel from the view:
        /// its title, its search handler, or a collapsed search area if it has none, and its
        /// content.
        /// </summary>
        private void SetSidePanelFrom(LoginPage view) {
            this.Animate("ContextButtonOut", sidePanel);

            Storyboard storyboard = (Storyboard)this.FindResource("MaximizeWindowOut");
            Storyboard clone = storyboard.Clone();
            clone.Completed += SearchViewIn_Completed;
            clone.Begin(resultsPanel);
            resultsPanelOpen = false;
            titleText.Text = view.GetTitle();

            if (searchTextChangedHandler != null) {
                searchTextBox.TextChanged -= searchTextChangedHandler;
            }

            if (view.GetSearchHandler() != null) {
                searchArea.Visibility = Visibility.Visible;
                searchTextChangedHandler = view.GetSearchHandler();
                searchTextBox.TextChanged += view.GetSearchHandler();
            } else {
                searchArea.Visibility = Visibility.Collapsed;
            }
            if (view.GetContent() != null) {
                resultsHost.Children.RemoveRange(0, resultsHost.Children.Count);
                // The host takes the content's declared Width. If the content sets no Width, this
                // is NaN, which WPF treats as automatic sizing.
                resultsHost.Width =
                    ((FrameworkElement)view.GetContent()).Width;
                resultsHost.Children.Add(view.GetContent());
            } else {
                resultsHost.Children.RemoveRange(0, resultsHost.Children.Count);
            }
        }

        /// <summary>
        /// The old content stays visible while it fades out. The new element is set only when the
        /// clone completes, and then it fades in.
        /// </summary>
        private void SetContentControlContent(FrameworkElement element) {

            Storyboard storyboard = (Storyboard)this.FindResource("MaximizeWindowOut");
            Storyboard clone = storyboard.Clone();
            clone.Completed += delegate {
                transitionFrame.Content = element;
                this.Animate("MaximizeWindowIn", transitionFrame);
            };
            clone.Begin(transitionFrame);


        }


        /// <summary>
        /// Each page gets its own transparent Frame spanning two rows and is added on top of
        /// pageLayer. The last child is the top page, which is what DestroyCurrentUserControl
        /// removes.
        /// </summary>
        private void AnimateToSwitchContentFrom(Page page) {
            Frame frame = new Frame();
            Grid.SetRowSpan(frame, 2);
            frame.Opacity = 0.0;
            frame.Content = page;
            Storyboard storyboard = this.FindResource("MaximizeWindowIn") as Storyboard;
            Storyboard pauseStoryboard = (Storyboard)this.FindResource("Anim_ControlPause");
            pauseStoryboard?.Begin();

            pageLayer.Children.Add(frame);
            storyboard?.Begin(frame);
        }

        private void DestroyAllUserControls() {
            for (int i = 0; i < pageLayer.Children.Count; i++) {
                DestroyCurrentUserControl();
            }

            // Clear removes every frame at once, without waiting for the fade-outs started above.
            pageLayer.Children.Clear();
        }

      


        /// <summary>
        /// Requires at least one child in pageLayer, because the index Count - 1 is read directly.
        /// The top element is removed only after its fade-out completes.
        /// </summary>
        private void DestroyCurrentUserControl() {
            Storyboard hideStoryboard = FindResource("MaximizeWindowOut") as Storyboard;
            if (pageLayer.Children[pageLayer.Children.Count - 1] is FrameworkElement frameworkElement && hideStoryboard != null) {
                Storyboard hideClone = hideStoryboard.Clone();
                Storyboard destroyStoryboard = (Storyboard)FindResource("Anim_ControlDestroy");
                destroyStoryboard.Begin();
                hideClone.Completed += delegate {
                    RemoveChild(frameworkElement);
                };
                hideClone.Begin(frameworkElement);
            }
        }

        private void RemoveChild(UIElement child) {
            pageLayer.Children.Remove(child);
        }

        public void ShowHomePage() {
            ShowOverlayElement(new AccountListPage());
            HideMenu();
            homePanel.Opacity = 1.0;
            helpPanel.Opacity = settingsPanel.Opacity = 0.0;
        }

        public static async Task SyncAccountsAsync(List<Account> accounts) {
            if (Application.Current.MainWindow is MainWindow2 mainWindow) {
                await mainWindow.AddAccountsAsync(accounts);
            }
        }

        /// <summary>
        /// Shows a loading page, then updates all accounts on the thread pool from a copy of the
        /// collection. Afterwards it stops the arcs, clears every page and shows a new account
        /// list.
        /// </summary>
        private async Task AddAccountsAsync(IReadOnlyCollection<Account> accounts) {
            ArcsTogglePage loadingPage = new ArcsTogglePage();
            ShowPage(loadingPage);

            await Task.Run(() => UpdateVIPInfo.UpdateAllAccounts(accounts.ToList(), true));
            loadingPage.IsArcsActive = false;
            ClearPages();
            ShowOverlayElement(new AccountListPage());
        }
        private void OnWebsiteLinkClick(object sender, MouseButtonEventArgs e) {
            System.Diagnostics.Process.Start(@"https://github.com/DraneVia/belreRen");
        }

        private void OnHelpClick(object sender, MouseButtonEventArgs e) {
            ShowOverlayElement(new HelpPage());
            // Each menu item shows its page, closes the menu and marks its own panel by setting
            // its opacity to 1 while the other two go to 0.
            HideMenu();
            homePanel.Opacity = 0;
            settingsPanel.Opacity = 0;
            helpPanel.Opacity = 1;
        }

        private void OnSettingsClick(object sender, MouseButtonEventArgs e) {
            ShowOverlayElement(new SettingsPage());
            HideMenu();
            homePanel.Opacity = 0;
            helpPanel.Opacity = 0;
            settingsPanel.Opacity = 1;
        }

        private void OnHomeClick(object sender, MouseButtonEventArgs e) {
            ShowHomePage();
        }



        public static void EnableDisplayFlags() {
            // Calls the Windows SetThreadExecutionState API. Continuous with SystemRequired and
            // DisplayRequired keeps the system and display awake until the flags are reset.
            NativeDisplay.SetThreadExecutionState(DisplayFlags.Continuous | DisplayFlags.SystemRequired | DisplayFlags.DisplayRequired);
        }

        public static void DisableDisplayFlags() {
            // Continuous alone clears the earlier requirements, so normal sleep and display
            // timeouts apply again.
            NativeDisplay.SetThreadExecutionState(DisplayFlags.Continuous);
        }

        private void ClearSearchTextLater() {
            // Runs on a pool thread, so the sleep does not block the UI. Invoke then moves the
            // change back to the UI thread at Send priority.
            Thread.Sleep(500);
            this.Dispatcher?.Invoke(new Action(ClearSearchText), DispatcherPriority.Send);
        }

        private void ClearSearchText() {
            searchTextBox.Text = TextHelper.Empty;
        }

        /// <summary>
        /// Called when the closing storyboard completes, so the panel is hidden only after its
        /// fade-out.
        /// </summary>
        private void SidePanelOut_Completed(object sender, EventArgs e) {
            resultsPanel.Visibility = Visibility.Hidden;
        }

        private void SearchViewIn_Completed(object sender, EventArgs e) {
            resultsPanel.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// Normal has the value 2, not 0, so a default WindowMode value is NonFullscreen.
        /// </summary>
        public enum WindowMode {
            NonFullscreen = 0,
            FullScreen = 1,
            Normal = 2
        }
    }
}
