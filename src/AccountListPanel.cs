using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Markup;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Shapes;
using belreren.Classes;

namespace App.Views
{
public sealed partial class AccountListPanel : UserControl, INotifyPropertyChanged, IComponentConnector
{
	private readonly AccountListPage page;

	private int sortState;

	public bool IsAccountView;

	internal Slider SizeSlider;

	internal Grid AccountViewButton;

	internal Path AccountViewIconPath;

	internal Grid SortButtonGrid;

	internal Path SortIconPath;

	internal Grid AddServerButton;

	internal Grid AddPortalButton;

	private bool contentLoaded;

	public int SortState
	{
		get
		{
			return sortState;
		}
		set
		{
			sortState = value;
			OnPropertyChanged(StringTable.afk(1089881612));
		}
	}

	public AccountListPanel(AccountListPage page)
	{
		InitializeComponent();
		this.page = page;
		SortState = MainWindow2.AppSettings.Instance.SortType;
		IsAccountView = MainWindow2.AppSettings.Instance.AccountView;
	}

	private void SizeSlider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
	{
		page.ApplyTileSize(SizeSlider.Value);
	}

	private void Root_Loaded(object sender, RoutedEventArgs e)
	{
		SizeSlider.Value = MainWindow2.AppSettings.Instance.AccountSize;
		SizeSlider.ValueChanged += SizeSlider_ValueChanged;
	}

	private void SortButtonGrid_MouseUp(object sender, MouseButtonEventArgs e)
	{
		ToggleAnimationContext context = new ToggleAnimationContext();
		context.Owner = this;
		context.Animation = (Storyboard)FindResource(StringTable.afk(1089894884));
		Storyboard storyboard = context.Animation.Clone();
		storyboard.Completed += context.OnAnimationCompleted;
		storyboard.Begin(SortButtonGrid);
	}

	public void ApplySortState(bool advance)
	{
		if (advance)
		{
			SortState = ((sortState == 2) ? 0 : (sortState + 1));
		}
		MainWindow2.AppSettings.Instance.SortType = SortState;
		switch (SortState)
		{
		case 0:
			page.PlayGridFade();
			page.PlayListFade();
			break;
		case 1:
			page.AnimateGridVisibility(true);
			page.AnimateListVisibility(true);
			break;
		case 2:
			page.AnimateGridVisibility(false);
			page.AnimateListVisibility(false);
			break;
		}
	}

	public async Task ApplyAccountViewAsync(bool isShowing)
	{
		MainWindow2.AppSettings.Instance.AccountView = IsAccountView;
		page.GridPanel.Opacity = 0.0;
		page.ListPanel.Opacity = 0.0;
		if (IsAccountView)
		{
			AccountViewIconPath.Data = (Geometry)FindResource(StringTable.afk(1089881578));
			await page.LoadAccountsAsync();
			IsAccountView = false;
		}
		else
		{
			AccountViewIconPath.Data = (Geometry)FindResource(StringTable.afk(1089881624));
			await page.RefreshAccountTilesAsync();
			IsAccountView = true;
		}
		if (MainWindow2.AppSettings.Instance.SortType > 0)
		{
			ApplySortState(isShowing);
		}
	}

	private void AccountViewButton_MouseUp(object sender, MouseButtonEventArgs e)
	{
		PathAnimationContext context = new PathAnimationContext();
		context.Owner = this;
		context.Animation = (Storyboard)FindResource(StringTable.afk(1089894884));
		Storyboard storyboard = context.Animation.Clone();
		storyboard.Completed += context.OnAnimationCompleted;
		storyboard.Begin(AccountViewIconPath);
	}

	private async void AddPortalButton_MouseUp(object sender, MouseButtonEventArgs e)
	{
		SessionInfo credentials = await AccountEditPage.OpenAccountAsync(null);
		if (credentials.GetAction() != AccountAction.Save)
		{
			return;
		}
		List<Account> accounts = await AccountService.GetAccountsAsync();
		string name = credentials.GetName();
		if (accounts.Any(x => x.Name == name))
		{
			await ChoicePage.ChooseWithDetailAsync(name + StringTable.afk(1089881544), StringTable.afk(1089892084));
			return;
		}
		await MainWindow2.SyncAccountsAsync(new List<Account>
		{
			new Account
			{
				Name = credentials.GetName(),
				Address = credentials.GetAddress(),
				Mac = credentials.GetMac(),
				Username = TextHelper.Empty,
				Password = TextHelper.Empty
			}
		});
		MainWindow2.ShowOverlayElement(new AccountListPage());
	}

	private async void AddServerButton_MouseUp(object sender, MouseButtonEventArgs e)
	{
		SessionInfo credentials = await AccountEditPage2.ShowDialogAsync(null);
		if (credentials.GetAction() != AccountAction.Save)
		{
			return;
		}
		List<Account> accounts = await AccountService.GetAccountsAsync();
		string name = credentials.GetName();
		if (accounts.Any(x => x.Name == name))
		{
			await ChoicePage.ChooseWithDetailAsync(name + StringTable.afk(1089881544), StringTable.afk(1089892084));
			return;
		}
		await MainWindow2.SyncAccountsAsync(new List<Account>
		{
			new Account
			{
				Name = credentials.GetName(),
				Mac = TextHelper.Empty,
				Address = credentials.GetAddress(),
				Username = credentials.GetUsername(),
				Password = credentials.GetPassword()
			}
		});
		MainWindow2.ShowOverlayElement(new AccountListPage());
	}

	private void SizeSlider_MouseWheel(object sender, MouseWheelEventArgs e)
	{
		if (e.Delta > 0)
		{
			SizeSlider.Value += 1.0;
		}
		else
		{
			SizeSlider.Value -= 1.0;
		}
	}

	public event PropertyChangedEventHandler PropertyChanged;

	private void OnPropertyChanged(string propertyName)
	{
		PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
	}

	[DebuggerNonUserCode]
	[GeneratedCode("PresentationBuildTasks", "4.0.0.0")]
	public void InitializeComponent()
	{
		if (!contentLoaded)
		{
			contentLoaded = true;
			Uri resourceLocator = new Uri(StringTable.afk(1089881660), UriKind.Relative);
			Application.LoadComponent(this, resourceLocator);
		}
	}

	[DebuggerNonUserCode]
	[GeneratedCode("PresentationBuildTasks", "4.0.0.0")]
	[EditorBrowsable(EditorBrowsableState.Never)]
	void IComponentConnector.Connect(int connectionId, object target)
	{
		switch (connectionId)
		{
		case 1:
			((Grid)target).Loaded += Root_Loaded;
			break;
		case 2:
			SizeSlider = (Slider)target;
			SizeSlider.MouseWheel += SizeSlider_MouseWheel;
			break;
		case 3:
			AccountViewButton = (Grid)target;
			AccountViewButton.MouseUp += AccountViewButton_MouseUp;
			break;
		case 4:
			AccountViewIconPath = (Path)target;
			break;
		case 5:
			SortButtonGrid = (Grid)target;
			SortButtonGrid.MouseUp += SortButtonGrid_MouseUp;
			break;
		case 6:
			SortIconPath = (Path)target;
			break;
		case 7:
			AddServerButton = (Grid)target;
			AddServerButton.MouseUp += AddServerButton_MouseUp;
			break;
		case 8:
			AddPortalButton = (Grid)target;
			AddPortalButton.MouseUp += AddPortalButton_MouseUp;
			break;
		default:
			contentLoaded = true;
			break;
		}
	}

	private sealed class PathAnimationContext
	{
		public Storyboard Animation;

		public AccountListPanel Owner;

		internal async void OnAnimationCompleted(object sender, EventArgs args)
		{
			Animation = (Storyboard)Owner.FindResource(StringTable.afk(1089894853));
			Animation.Begin(Owner.AccountViewIconPath);
			await Owner.ApplyAccountViewAsync(false);
		}
	}

	private sealed partial class ToggleAnimationContext
	{
		public Storyboard Animation;

		public AccountListPanel Owner;
	}
}
}
