namespace App.Views;

using System.Diagnostics;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using belreren.Classes;

public sealed partial class AccountEditPage : Page {
	/// <summary>
	/// Command which clears the name.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly ICommand clearNameCommand;

	/// <summary>
	/// Command which clears the address.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly ICommand clearAddressCommand;

	/// <summary>
	/// Command which clears the MAC address.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly ICommand clearMacCommand;

	/// <summary>
	/// The result of the dialog.
	/// </summary>
	private static SessionInfo? dialogResult;

	/// <summary>
	/// Creating the page sets no result; one of the click handlers must set the shared static
	/// result, or the await in OpenAccountAsync never finishes.
	/// </summary>
	public AccountEditPage(Account? account) {
		this.InitializeComponent();
		this.clearNameCommand = new RelayCommand(this.ClearName, null);
		this.clearAddressCommand = new RelayCommand(this.ClearAddress, null);
		this.clearMacCommand = new RelayCommand(this.ClearMac, null);

		// With no account the title and boxes keep their XAML defaults, so a null account opens an
		// empty form.
		if (account != null) {
			this.TitleText.Text = "Editing Account";
			this.NameBox.Text = account.Name;
			this.AddressBox.Text = account.Address;
			this.MacBox.Text = account.Mac;
		}
	}

	public ICommand ClearNameCommand => this.clearNameCommand;

	public ICommand ClearAddressCommand => this.clearAddressCommand;

	public ICommand ClearMacCommand => this.clearMacCommand;

	/// <summary>
	/// Displays the Account Dialog.
	/// </summary>
	/// <returns>The result of the dialog.</returns>
	public static async Task<SessionInfo> OpenAccountAsync(Account? account) {
		MainWindow2.ShowPage(new AccountEditPage(account));
		// The polling runs on a pool thread and checks every 100 ms, so a choice is picked up up
		// to 100 ms after the click.
		await Task.Run(async () => {
			while (dialogResult == null) {
				// Just await again and again until the dialog has a result.
				await Task.Delay(100);
			}
		});
		// The page is removed only after a result exists, and the result is read then reset to
		// null, so the next call starts waiting afresh.
		MainWindow2.RemoveTopPage();
		var ret = dialogResult;
		dialogResult = null;
		// The loop only ends on a non-null result, so the null-forgiving return holds.
		return ret!;
	}

	/// <summary>
	/// Clears the current value within the Text Box.
	/// </summary>
	public void ClearName() {
		this.NameBox.Text = TextHelper.Empty;
	}

	/// <summary>
	/// Clears the current value within the Text Box.
	/// </summary>
	public void ClearAddress() {
		this.AddressBox.Text = TextHelper.Empty;
	}

	/// <summary>
	/// Clears the current value within the Text Box.
	/// </summary>
	public void ClearMac() {
		this.MacBox.Text = TextHelper.Empty;
	}

	private void OnBackdropClick(object sender, MouseButtonEventArgs e) {
		// Clicking the backdrop reports Cancel, a different action from the Back sent by the
		// Cancel button.
		dialogResult = new SessionInfo(AccountAction.Cancel, null, null, null, null, null);
	}

	private void OnLoaded(object sender, RoutedEventArgs e) {
		_ = this.Focus();
	}

	/// <summary>
	/// Verifies the Form before submitting.
	/// </summary>
	private void OnSaveClick(object sender, RoutedEventArgs e) {
		// Save passes only with a non-blank name, a valid address and a valid MAC; any failure
		// shows the notice and leaves the dialog open with no result set.
		if (!(!TextHelper.IsBlank(this.NameBox.Text) && TextHelper.IsValidAddress(this.AddressBox.Text)) || !TextHelper.IsValidMac(this.MacBox.Text)) {
			// The notice is started without awaiting it, so this handler returns at once.
			_ = this.Dispatcher?.Invoke<Task>(async () => {
				await ChoicePage.ChooseWithDetailAsync("Invalid Account", "Please check the name, the address and the MAC address.");
			}, DispatcherPriority.Send);
			return;
		}

		// Only a submit carries the entered name, address and MAC; the last two values stay null.
		dialogResult = new SessionInfo(AccountAction.Submit, this.NameBox.Text, this.AddressBox.Text, this.MacBox.Text, null, null);
	}

	private void OnCancelClick(object sender, RoutedEventArgs e) {
		dialogResult = new SessionInfo(AccountAction.Back, null, null, null, null, null);
	}

	private void OnSizeChanged(object sender, SizeChangedEventArgs e) {
		// No-Op
	}
}
