namespace App.Views;

using System;
using System.Globalization;
using System.IO;

public static class TimeFormatter {
	/// <summary>
	/// Formats a play time as h:mm:ss, for example 1:02:03.
	/// </summary>
	public static string Format(TimeSpan time) {
		return string.Format(CultureInfo.InvariantCulture, "{0}:{1:00}:{2:00}", (int)time.TotalHours, time.Minutes, time.Seconds);
	}
}

public static class FileNameHelper {
	/// <summary>
	/// Creates the folder when it is missing and returns a new file path in it, named from the
	/// prefix and the current time.
	/// </summary>
	public static string NewFilePath(string folder, string prefix, string extension) {
		Directory.CreateDirectory(folder);
		return Path.Combine(folder, string.Format(CultureInfo.InvariantCulture, "{0}_{1:yyyyMMdd_HHmmss_fff}.{2}", prefix, DateTime.Now, extension));
	}
}
