namespace App.Views;

using System;
using System.Runtime.InteropServices;

[Flags]
public enum DisplayFlags : uint {
	SystemRequired = 1,
	DisplayRequired = 2,
	Continuous = 0x80000000
}

/// <summary>
/// Keeps the system and the display awake while a stream plays.
/// </summary>
public static class NativeDisplay {
	[DllImport("kernel32.dll", SetLastError = true)]
	public static extern DisplayFlags SetThreadExecutionState(DisplayFlags flags);
}
