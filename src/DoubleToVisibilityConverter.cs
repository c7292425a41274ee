/*
 * Maps a bound double to a Visibility for one-way bindings, showing the element only for values
 * from 0 to 100 inclusive.
 */
namespace App.Views;

using System;
using System.Windows;
using System.Windows.Data;

[ValueConversion(typeof(double), typeof(Visibility))]
public sealed class DoubleToVisibilityConverter : IValueConverter {
	public DoubleToVisibilityConverter() {
	}

	public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture) {
		// Anything that is not a boxed double, such as an int 50 or null, falls to Hidden.
		return value is double val ? (val > 100.0 || val < 0.0) ? Visibility.Hidden : Visibility.Visible : Visibility.Hidden;
	}

	// No support for 2-way databinding.
	public object ConvertBack(object? value, Type targetType, object? parameter, System.Globalization.CultureInfo culture) {
		return 0.0;
	}
}
