/*
 * When loaded, shows a new LoginPage titled Help through MainWindow2.ShowSearchView.
 */
namespace App.Views;

using System.Windows;
using System.Windows.Controls;

public sealed partial class HelpPage : Page {
	public HelpPage() {
		this.InitializeComponent();
	}

	private void OnLoaded(object sender, RoutedEventArgs e) {
		var view = new LoginPage();
		view.SetTitle("Help");
		MainWindow2.ShowSearchView(view);
	}
}
