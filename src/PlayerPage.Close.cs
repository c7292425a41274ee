using System.Windows;

namespace App.Views
{
    public sealed partial class PlayerPage
    {
        /// <summary>
        /// The last step of ClosePlayer: brings back the blur overlay that OnVideoViewLoaded hid.
        /// </summary>
        private void CompleteClose()
        {
            MainWindow2.ShowBlurOverlay();
        }

        private sealed partial class ComboSelectContext
        {
            /// <summary>
            /// Like the end of OnCategoryItemMouseDown: stops and hides the busy page, and shows
            /// the playlist when it is hidden.
            /// </summary>
            private void FinishGenreLoad()
            {
                loadingPage.IsArcsActive = false;
                owner.HideTopOverlayPage();
                if (owner.playlistGrid.Visibility != Visibility.Visible)
                {
                    owner.OnPlaylistClick(null, new RoutedEventArgs());
                }
            }
        }
    }
}
