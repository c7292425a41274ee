namespace App.Views;

using System.Windows;
using System.Windows.Controls;

/// <summary>
/// Shown at start instead of the account list when there is no network connection.
/// </summary>
public sealed class NoNetworkPage : Page {
	public NoNetworkPage() {
		this.Content = new TextBlock {
			Text = "No network connection",
			HorizontalAlignment = HorizontalAlignment.Center,
			VerticalAlignment = VerticalAlignment.Center
		};
	}
}
