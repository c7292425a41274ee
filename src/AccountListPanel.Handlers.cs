using System;
using System.Windows.Media.Animation;

namespace App.Views
{
public sealed partial class AccountListPanel
{
	private sealed partial class ToggleAnimationContext
	{
		/// <summary>
		/// Plays the other animation on the button, then moves to the next sort state.
		/// </summary>
		internal void OnAnimationCompleted(object sender, EventArgs args)
		{
			Animation = (Storyboard)Owner.FindResource(StringTable.afk(1089894853));
			Animation.Begin(Owner.SortButtonGrid);
			Owner.ApplySortState(true);
		}
	}
}
}
