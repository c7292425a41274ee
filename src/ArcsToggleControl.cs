namespace App.Views;

using System.Windows.Controls;

/// <summary>
/// The busy indicator of ArcsTogglePage; its look comes from the application's resources.
/// </summary>
public sealed class ArcsToggleControl : Control {
}
