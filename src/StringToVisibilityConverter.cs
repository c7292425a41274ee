/*
 * Turns a string into a visibility for bindings: only a non-empty string gives Visible.
 */
using System;
using System.Windows.Data;
using System.Windows;

namespace App.Views
{
    [ValueConversion(typeof(string), typeof(Visibility))]
    public sealed class StringToVisibilityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            string text = value as string;
            // Null, any non-string value and the empty string all give Collapsed. No whitespace
            // check is made, so " " stays Visible.
            if (text != null)
            {
                return !String.IsNullOrEmpty(text) ? Visibility.Visible : Visibility.Collapsed;
            }
            return Visibility.Collapsed;
        }
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return null;
        }
    }
}
