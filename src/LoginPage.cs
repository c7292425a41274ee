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

	public void ih(string text) => this.title = text;

	public void SetSource(string text) => this.ih(text);

	public void ih(UIElement element) => this.content = element;

	public void ih(TextChangedEventHandler handler) => this.searchHandler = handler;

	public string PlayerName() => this.title;

	public UIElement bow() => this.content;

	public UIElement GetContextBoxContent1ChildFrameworkElement() => this.bow();

	public TextChangedEventHandler InputFuncTextBoxChangedEventHandler() => this.searchHandler;
}
