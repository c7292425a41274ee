using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Threading.Tasks;
using belreren.Classes;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Markup;
using System.Windows.Threading;

namespace App.Views
{
    public sealed class StartupApplication : Application
    {
        public StartupApplication()
        {
        }

        [DebuggerNonUserCode]
        [GeneratedCode("PresentationBuildTasks", "4.0.0.0")]
        public void InitializeApplication()
        {
            if (this.contentLoaded)
            {
                return;
            }

            this.contentLoaded = true;
            this.StartupUri = new Uri(StringTable.afk(1089889289), UriKind.Relative);
            Uri resourceLocator = new Uri(StringTable.afk(1089889315), UriKind.Relative);
            LoadComponent(this, resourceLocator);
        }

        [DebuggerNonUserCode]
        [GeneratedCode("PresentationBuildTasks", "4.0.0.0")]
        [STAThread]
        public static void Main()
        {
            var application = new StartupApplication();
            application.InitializeApplication();
            application.Run();
        }

        private bool contentLoaded;
    }

    public sealed class AccountEditPage2 : Page
        , IComponentConnector
    {
        public AccountEditPage2(Account account)
        {
            this.InitializeComponent();
            this.clearNameCommand = new RelayCommand(this.ClearName, null);
            this.clearAddressCommand = new RelayCommand(this.ClearAddress, null);
            this.clearUsernameCommand = new RelayCommand(this.ClearUsername, null);
            this.clearPasswordCommand = new RelayCommand(this.ClearPassword, null);
            if (account != null)
            {
                TitleText.Text = StringTable.afk(1089892161);
                NameBox.Text = account.Name;
                AddressBox.Text = account.Address;
                UsernameBox.Text = account.Username;
                PasswordBox.Text = account.Password;
            }
        }

        public ICommand ClearNameCommand
        {
            get
            {
                return this.clearNameCommand;
            }
        }

        public ICommand ClearAddressCommand
        {
            get
            {
                return this.clearAddressCommand;
            }
        }

        public ICommand ClearUsernameCommand
        {
            get
            {
                return this.clearUsernameCommand;
            }
        }

        public ICommand ClearPasswordCommand
        {
            get
            {
                return this.clearPasswordCommand;
            }
        }

        public static async Task<SessionInfo> ShowDialogAsync(Account account)
        {
            MainWindow2.ShowPage(new AccountEditPage2(account));
            await Task.Run(async () =>
            {
                while (pendingResult == null)
                {
                    await Task.Delay(100);
                }
            });
            MainWindow2.RemoveTopPage();
            SessionInfo result = pendingResult;
            pendingResult = null;
            return result;
        }

        public void ClearName()
        {
            NameBox.Text = TextHelper.Empty;
        }

        public void ClearAddress()
        {
            AddressBox.Text = TextHelper.Empty;
        }

        public void ClearUsername()
        {
            UsernameBox.Text = TextHelper.Empty;
        }

        public void ClearPassword()
        {
            PasswordBox.Text = TextHelper.Empty;
        }

        private void OnOverlayMouseUp(object sender, MouseButtonEventArgs e)
        {
            pendingResult = new SessionInfo(AccountAction.Dismiss, null, null, null, null, null);
        }

        private void OnRootLoaded(object sender, RoutedEventArgs e)
        {
            Focus();
        }

        private void OnSaveClick(object sender, RoutedEventArgs e)
        {
            if (TextHelper.IsBlank(this.NameBox.Text) || !TextHelper.IsValidAddress(this.AddressBox.Text) || TextHelper.IsBlank(this.UsernameBox.Text) || TextHelper.IsBlank(this.PasswordBox.Text))
            {
                base.Dispatcher?.Invoke<Task>(async () =>
                {
                    await ChoicePage.ChooseWithDetailAsync(StringTable.afk(1089892002), StringTable.afk(1089892084));
                }, DispatcherPriority.Send);
                return;
            }

            pendingResult = new SessionInfo(AccountAction.Save, this.NameBox.Text, this.AddressBox.Text, null, this.UsernameBox.Text, this.PasswordBox.Text);
        }

        private void OnCancelClick(object sender, RoutedEventArgs e)
        {
            pendingResult = new SessionInfo(AccountAction.Cancel, null, null, null, null, null);
        }

        private void OnRootSizeChanged(object sender, SizeChangedEventArgs e)
        {
        }

        [GeneratedCode("PresentationBuildTasks", "4.0.0.0")]
        [DebuggerNonUserCode]
        public void InitializeComponent()
        {
            if (this.contentLoaded)
            {
                return;
            }

            this.contentLoaded = true;
            Uri resourceLocator = new Uri(StringTable.afk(1089892218), UriKind.Relative);
            Application.LoadComponent(this, resourceLocator);
        }

        [GeneratedCode("PresentationBuildTasks", "4.0.0.0")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DebuggerNonUserCode]
        void IComponentConnector.Connect(int connectionId, object target)
        {
            switch (connectionId)
            {
                case 1:
                    ((Grid)target).SizeChanged += new SizeChangedEventHandler(this.OnRootSizeChanged);
                    return;
                case 2:
                    ((Grid)target).Loaded += new RoutedEventHandler(this.OnRootLoaded);
                    return;
                case 3:
                    this.RootGrid = (Grid)target;
                    return;
                case 4:
                    this.OverlayGrid = (Grid)target;
                    this.OverlayGrid.MouseLeftButtonUp += new MouseButtonEventHandler(this.OnOverlayMouseUp);
                    return;
                case 5:
                    this.TitleText = (TextBlock)target;
                    return;
                case 6:
                    this.FormGrid = (Grid)target;
                    return;
                case 7:
                    this.FooterGrid = (Grid)target;
                    return;
                case 8:
                    this.NameBox = (TextBox)target;
                    return;
                case 9:
                    this.AddressBox = (TextBox)target;
                    return;
                case 10:
                    this.UsernameBox = (TextBox)target;
                    return;
                case 11:
                    this.PasswordBox = (TextBox)target;
                    return;
                case 12:
                    this.LeftPanel = (Grid)target;
                    return;
                case 13:
                    this.RightPanel = (Grid)target;
                    return;
                case 14:
                    this.CancelButton = (Button)target;
                    this.CancelButton.Click += new RoutedEventHandler(this.OnCancelClick);
                    return;
                case 15:
                    this.SaveButton = (Button)target;
                    this.SaveButton.Click += new RoutedEventHandler(this.OnSaveClick);
                    return;
            }

            this.contentLoaded = true;
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly ICommand clearNameCommand;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly ICommand clearAddressCommand;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly ICommand clearUsernameCommand;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly ICommand clearPasswordCommand;
        private static SessionInfo pendingResult;
        internal Grid RootGrid;
        internal Grid OverlayGrid;
        internal TextBlock TitleText;
        internal Grid FormGrid;
        internal Grid FooterGrid;
        internal TextBox NameBox;
        internal TextBox AddressBox;
        internal TextBox UsernameBox;
        internal TextBox PasswordBox;
        internal Grid LeftPanel;
        internal Grid RightPanel;
        internal Button CancelButton;
        internal Button SaveButton;
        private bool contentLoaded;
    }

    public sealed class ArcsTogglePage : Page
        , INotifyPropertyChanged
        , IComponentConnector
    {
        public ArcsTogglePage()
        {
            base.DataContext = this;
            this.InitializeComponent();
        }

        private void OnArcsChecked(object sender, RoutedEventArgs e)
        {
            this.IsArcsActive = true;
        }

        private void OnArcsUnchecked(object sender, RoutedEventArgs e)
        {
            if (this.IsArcsActive)
            {
                this.IsArcsActive = false;
            }
        }

        public bool IsArcsActive
        {
            get
            {
                return this.isArcsActive;
            }
            set
            {
                if (this.isArcsActive != value)
                {
                    this.isArcsActive = value;
                    this.OnPropertyChanged(StringTable.afk(1089881767));
                }
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        private void OnPropertyChanged(string propertyName)
        {
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        [DebuggerNonUserCode]
        [GeneratedCode("PresentationBuildTasks", "4.0.0.0")]
        public void InitializeComponent()
        {
            if (this.contentLoaded)
            {
                return;
            }

            this.contentLoaded = true;
            Uri resourceLocator = new Uri(StringTable.afk(1089881812), UriKind.Relative);
            Application.LoadComponent(this, resourceLocator);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        [GeneratedCode("PresentationBuildTasks", "4.0.0.0")]
        [DebuggerNonUserCode]
        void IComponentConnector.Connect(int connectionId, object target)
        {
            if (connectionId != 1)
            {
                if (connectionId != 2)
                {
                    this.contentLoaded = true;
                    return;
                }
                this.StatusText = (TextBlock)target;
                return;
            }
            else
            {
                this.ArcsToggle = (ArcsToggleControl)target;
                return;
            }
        }

        internal ArcsToggleControl ArcsToggle;
        internal TextBlock StatusText;
        private bool contentLoaded;
        private bool isArcsActive = false;
    }

    public sealed class AccountCard : UserControl
        , IComponentConnector
    {
        public AccountCard(Account account)
        {
            this.InitializeComponent();
            this.account = account;
        }

        public Account GetAccount()
        {
            return this.account;
        }

        private void OnCardLoaded(object sender, RoutedEventArgs e)
        {
            NameText.Text = GetAccount().Name;
        }

        [GeneratedCode("PresentationBuildTasks", "4.0.0.0")]
        [DebuggerNonUserCode]
        public void InitializeComponent()
        {
            if (this.contentLoaded)
            {
                return;
            }

            this.contentLoaded = true;
            Uri resourceLocator = new Uri(StringTable.afk(1089881170), UriKind.Relative);
            Application.LoadComponent(this, resourceLocator);
        }

        [DebuggerNonUserCode]
        [GeneratedCode("PresentationBuildTasks", "4.0.0.0")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        void IComponentConnector.Connect(int connectionId, object target)
        {
            switch (connectionId)
            {
                case 1:
                    this.CardGrid = (Grid)target;
                    this.CardGrid.Loaded += new RoutedEventHandler(this.OnCardLoaded);
                    return;
                case 2:
                    this.DetailsGrid = (Grid)target;
                    return;
                case 3:
                    this.NameText = (TextBlock)target;
                    return;
                case 4:
                    this.ActionsGrid = (Grid)target;
                    return;
                case 5:
                    this.FooterGrid = (Grid)target;
                    return;
            }

            this.contentLoaded = true;
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly Account account;
        internal Grid CardGrid;
        internal Grid DetailsGrid;
        internal TextBlock NameText;
        internal Grid ActionsGrid;
        internal Grid FooterGrid;
        private bool contentLoaded;
    }

    public sealed class NotificationBar : UserControl
        , INotifyPropertyChanged
        , IComponentConnector
    {
        public NotificationBar()
        {
            this.InitializeComponent();
        }

        public static readonly DependencyProperty NotifySourceProperty = DependencyProperty.Register(StringTable.afk(1089889164), typeof(string), typeof(NotificationBar), new FrameworkPropertyMetadata(TextHelper.Empty, new PropertyChangedCallback(NotificationBar.OnNotifySourceChanged)));

        private static void OnNotifySourceChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            NotificationBar bar = (NotificationBar)d;
            string s = e.NewValue as string;
            bar.NotificationText = (TextHelper.IsBlank(s) ? TextHelper.Empty : s);
        }

        public string NotificationText
        {
            get
            {
                return this.notificationText;
            }
            set
            {
                this.notificationText = value;
                this.OnPropertyChanged(StringTable.afk(1089889185));
            }
        }

        public string NotifySource
        {
            get
            {
                return (string)base.GetValue(NotificationBar.NotifySourceProperty);
            }
            set
            {
                base.SetValue(NotificationBar.NotifySourceProperty, value);
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        private void OnPropertyChanged(string propertyName)
        {
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        [DebuggerNonUserCode]
        [GeneratedCode("PresentationBuildTasks", "4.0.0.0")]
        public void InitializeComponent()
        {
            if (this.contentLoaded)
            {
                return;
            }

            this.contentLoaded = true;
            Uri resourceLocator = new Uri(StringTable.afk(1089889242), UriKind.Relative);
            Application.LoadComponent(this, resourceLocator);
        }

        [DebuggerNonUserCode]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [GeneratedCode("PresentationBuildTasks", "4.0.0.0")]
        void IComponentConnector.Connect(int connectionId, object target)
        {
            if (connectionId != 1)
            {
                this.contentLoaded = true;
                return;
            }
            this.RootBorder = (Border)target;
        }

        internal Border RootBorder;
        private string notificationText = TextHelper.Empty;
        private bool contentLoaded;
    }
}
