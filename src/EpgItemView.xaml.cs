/*
 * Shows an EpgItem through the EpgSource dependency property, so XAML can bind an item onto this
 * control.
 */
namespace App.Views;

using System.Windows;
using System.Windows.Controls;
using belreren.M3U.Models;

public sealed partial class EpgItemView : UserControl {
	public EpgItemView() {
		this.InitializeComponent();
	}

	/// <summary>
	/// Registered without metadata, so EpgSource is null until a binding or setter supplies an
	/// item.
	/// </summary>
	public static readonly DependencyProperty EpgSourceProperty = DependencyProperty.Register(nameof(EpgSource), typeof(EpgItem), typeof(EpgItemView));

	public EpgItem EpgSource {
		get {
			return (EpgItem)this.GetValue(EpgSourceProperty);
		}
		set {
			this.SetValue(EpgSourceProperty, value);
		}
	}
}
