namespace belreren.Controls;

using System.Windows;
using System.Windows.Controls;

/// <summary>
/// A number input; its look comes from the application's resources. ValueChanged is raised
/// each time Value changes.
/// </summary>
public sealed class NumericUpDown : Control {
	/// <summary>
	/// Value starts as null and binds two way by default, so a bound number is written back to its
	/// source without Mode=TwoWay.
	/// </summary>
	public static readonly DependencyProperty ValueProperty = DependencyProperty.Register(nameof(Value), typeof(double?), typeof(NumericUpDown),
		new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnValueChanged));

	public static readonly RoutedEvent ValueChangedEvent = EventManager.RegisterRoutedEvent(nameof(ValueChanged), RoutingStrategy.Bubble,
		typeof(RoutedPropertyChangedEventHandler<double?>), typeof(NumericUpDown));

	public double? Value {
		get { return (double?)this.GetValue(ValueProperty); }
		set { this.SetValue(ValueProperty, value); }
	}

	public event RoutedPropertyChangedEventHandler<double?> ValueChanged {
		add { this.AddHandler(ValueChangedEvent, value); }
		remove { this.RemoveHandler(ValueChangedEvent, value); }
	}

	/// <summary>
	/// WPF calls this only when the stored value really changes, so setting the same number again
	/// raises no second ValueChanged.
	/// </summary>
	private static void OnValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) {
		var control = (NumericUpDown)d;
		control.RaiseEvent(new RoutedPropertyChangedEventArgs<double?>((double?)e.OldValue, (double?)e.NewValue, ValueChangedEvent));
	}
}
