namespace App.Views;

using System.Windows;
using System.Windows.Controls;

/// <summary>
/// What a page puts in the main window's side panel: its title, its content element and its
/// search handler. MainWindow2.ShowSearchView reads them.
/// </summary>
public sealed class LoginPage {
	private string title;

	private UIElement content;

	private TextChangedEventHandler searchHandler;

	public void SetTitle(string text) => this.title = text;

	public void SetContent(UIElement element) => this.content = element;

	public void SetSearchHandler(TextChangedEventHandler handler) => this.searchHandler = handler;

	public string GetTitle() => this.title;

	public UIElement GetContent() => this.content;

	public TextChangedEventHandler GetSearchHandler() => this.searchHandler;
}
