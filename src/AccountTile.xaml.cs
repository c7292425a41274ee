/*
 * Shows one Account as a tile whose decorations are sized from its own width and height, and which
 * reveals a detail panel on hover. Entering the tile sets a hand cursor, grows ExpandingPanel to a
 * sixth of the tile height and starts a storyboard resource. Leaving the tile animates the panel
 * back to zero. ExpandDetails and OnSizeChanged apply the same ratios, so they must be changed
 * together.
 */
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;
using belreren.Classes;

namespace App.Views
{
    public sealed partial class AccountTile
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly Account _account;

        public AccountTile(Account account)
        {
            InitializeComponent();
            _account = account;
            NameText.Text = account.Name;
            HoverGrid.MouseEnter += OnHoverGridMouseEnter;
            HoverGrid.MouseLeave += OnHoverGridMouseLeave;
        }
        public Account GetAccount() => _account;

        #region Methods

        void ExpandDetails()
        {
            // Uses the current rendered size. For a 300 by 240 tile the panel grows to 40, the
            // outline becomes 255 by 190 and the name font is 30. The icon is 24 high and about
            // 42.9 wide, and the badge is 24 by about 33.3 with a right margin of 75.
            double width = ActualWidth;
            double height = ActualHeight;

            var heightAnimation = new DoubleAnimation(height / 6, new System.TimeSpan(0, 0, 0, 0, 200));
            heightAnimation.AccelerationRatio = heightAnimation.DecelerationRatio = 0.5;

            ExpandingPanel.BeginAnimation(HeightProperty, heightAnimation);

            FrameOutline.Width = width - 45;
            FrameOutline.Height = height - 50;

            TopGrid.Height = height / 6;
            BadgeGrid.Height = height / 6;
            BadgeGrid.Margin = new Thickness(0, 0, width / 4, 0);

            IconPath.Height = height / 10;
            IconPath.Width = width / 7;

            BadgePath.Height = height / 10;
            BadgePath.Width = width / 9;

            NameText.FontSize = width / 10;

            // FindResource throws if the key is not found, and the cast fails if the resource is
            // not a Storyboard.
            var storyboard = (Storyboard)FindResource(StringTable.afk(1089894853));
            storyboard.Begin(ExpandingPanel);
        }

        void CollapseDetails()
        {
            var heightAnimation = new DoubleAnimation(0, new System.TimeSpan(0, 0, 0, 0, 200));
            heightAnimation.AccelerationRatio = heightAnimation.DecelerationRatio = 0.5;

            ExpandingPanel.BeginAnimation(HeightProperty, heightAnimation);

            var storyboard = (Storyboard)FindResource(StringTable.afk(1089894884));
            storyboard.Begin(ExpandingPanel);
        }

        #endregion Methods

        #region EventMethods

        private void OnTileMouseEnter(object sender, MouseEventArgs e)
        {
            // OverrideCursor applies to the whole application, so it is reset to null on leave to
            // bring back the normal cursors.
            Mouse.OverrideCursor = Cursors.Hand;
            ExpandDetails();
        }

        private void OnTileMouseLeave(object sender, MouseEventArgs e)
        {
            Mouse.OverrideCursor = null;
            CollapseDetails();
        }

        private void OnSizeChanged(object sender, SizeChangedEventArgs e)
        {
            // Applies the same proportions as ExpandDetails but from the new size, so the layout
            // follows resizes even when the pointer is not over the tile.
            Size newSize = e.NewSize;

            FrameOutline.Width = newSize.Width - 45;
            FrameOutline.Height = newSize.Height - 50;
            NameText.FontSize = newSize.Width / 10;

            TopGrid.Height = newSize.Height / 6;
            BadgeGrid.Height = newSize.Height / 6;
            BadgeGrid.Margin = new Thickness(0, 0, newSize.Width / 4, 0);

            IconPath.Height = newSize.Height / 10;
            IconPath.Width = newSize.Width / 7;

            BadgePath.Height = newSize.Height / 10;
            BadgePath.Width = newSize.Width / 9;
        }

        private void OnHoverGridMouseEnter(object sender, MouseEventArgs e)
        {
            var storyboard = (Storyboard)FindResource(StringTable.afk(1089881147));
            storyboard.Begin(DetailGrid);
        }

        private void OnHoverGridMouseLeave(object sender, MouseEventArgs e)
        {
            // Uses the same resource key as ExpandDetails, but runs the storyboard on DetailGrid.
            var storyboard = (Storyboard)FindResource(StringTable.afk(1089894853));
            storyboard.Begin(DetailGrid);
        }

        #endregion EventMethods
    }
}
