namespace App.Views;

using System.Diagnostics;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

public sealed partial class ChoicePage : Page {
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly string detail;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly string heading;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly ServerRegion? mode;

	private static LoginResult? choiceResult;

	/// <summary>
	/// Use the static methods of this type to show the prompt.
	/// </summary>
	/// <param name="heading">The heading to display.</param>
	/// <param name="detail">The detail text to display.</param>
	/// <param name="mode">The mode which selects the visible choices.</param>
	private ChoicePage(string? heading, string? detail, ServerRegion? mode) {
		this.InitializeComponent();

		this.heading = heading!;
		this.detail = detail!;
		this.mode = mode;
	}

	private string GetDetail() => this.detail;

	private string GetHeading() => this.heading;

	private ServerRegion? GetMode() => this.mode;

	/// <summary>
	/// Displays the prompt.
	/// </summary>
	/// <param name="heading">Heading of the prompt.</param>
	/// <returns>The result of the prompt.</returns>
	public static async Task<LoginResult> ChooseAsync(string heading) {
		return await ChooseWithModeAsync(heading, null, null);
	}

	/// <summary>
	/// Displays the prompt.
	/// </summary>
	/// <param name="heading">Heading of the prompt.</param>
	/// <param name="detail">Detail text of the prompt.</param>
	/// <returns>The result of the prompt.</returns>
	public static async Task<LoginResult> ChooseWithDetailAsync(string heading, string detail) {
		return await ChooseWithModeAsync(heading, detail, null);
	}

	/// <summary>
	/// Displays the prompt.
	/// </summary>
	/// <param name="heading">Heading of the prompt.</param>
	/// <param name="detail">Detail text of the prompt.</param>
	/// <param name="mode">The mode which selects the visible choices.</param>
	/// <returns>The result of the prompt.</returns>
	public static async Task<LoginResult> ChooseWithModeAsync(string heading, string? detail, ServerRegion? mode) {
		// The prompt's static result is shared, so two prompts open at once would both end on the
		// first answer.
		MainWindow2.ShowPage(new ChoicePage(heading, detail, mode));
		await Task.Run(async () => {
			// Polls every 100 ms on a pool thread until a click handler sets a result.
			while (!choiceResult.HasValue) {
				// Just await again and again until the user interacts with the prompt.
				await Task.Delay(100);
			}
		});
		// The result is read and reset after the page is removed, so the next prompt starts with
		// no answer.
		MainWindow2.RemoveTopPage();
		var result = choiceResult;
		choiceResult = null;
		// Falls back to Cancel if the result is absent here.
		return result ?? LoginResult.Cancel;
	}

	private void OnBackdropClick(object sender, MouseButtonEventArgs e) {
		choiceResult = LoginResult.Cancel;
	}

	private void OnLoaded(object sender, RoutedEventArgs e) {
		_ = this.Focus();
		this.HeadingText.Text = this.GetHeading();
		// Blank detail text is shown as empty.
		this.DetailText.Text = TextHelper.IsBlank(this.GetDetail()) ? TextHelper.Empty : this.GetDetail();

		// Only ServerRegion.Default shows the Yes/No pair; null or any other mode shows the single
		// OK, which reports Cancel.
		if (this.GetMode() == ServerRegion.Default)
		{
			this.ModeGrid.Visibility = Visibility.Visible;
			this.SingleGrid.Visibility = Visibility.Collapsed;
		}
		else
		{
			this.ModeGrid.Visibility = Visibility.Collapsed;
			this.SingleGrid.Visibility = Visibility.Visible;
		}
	}

	private void OnAcceptClick(object sender, RoutedEventArgs e) {
		choiceResult = LoginResult.Yes;
	}

	private void OnDismissClick(object sender, RoutedEventArgs e) {
		choiceResult = LoginResult.No;
	}

	private void OnSizeChanged(object sender, SizeChangedEventArgs e) {
		// No-Op
	}
}
