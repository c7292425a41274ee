namespace belreren.Controls;

using System.Windows.Controls.Primitives;

/// <summary>
/// An on/off switch; its look comes from the application's resources.
/// </summary>
public sealed class ToggleSwitch : ToggleButton {
}
