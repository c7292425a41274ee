using System;
using System.Text;
using System.Text.RegularExpressions;

/// <summary>
/// Text rules shared by the pages and clients.
/// </summary>
public static class TextHelper
{
    public const string Empty = "";

    public static readonly Encoding Utf8NoBom = new UTF8Encoding(false);

    private static readonly Regex MacPattern = new Regex("^[0-9A-Fa-f]{2}(:[0-9A-Fa-f]{2}){5}$");

    public static bool IsBlank(string text) => string.IsNullOrWhiteSpace(text);

    /// <summary>
    /// True only for an absolute http or https address.
    /// </summary>
    public static bool IsValidAddress(string text)
    {
        return Uri.TryCreate(text, UriKind.Absolute, out var uri) && (uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps);
    }

    /// <summary>
    /// Six pairs of hex digits split by colons, such as 00:1A:79:12:34:56.
    /// </summary>
    public static bool IsValidMac(string text) => text != null && MacPattern.IsMatch(text);

    public static string TrimOrEmpty(string text) => text == null ? Empty : text.Trim();

    public static string TrimOrEmpty(string text, char[] trimChars) => text == null ? Empty : text.Trim(trimChars);

    /// <summary>
    /// Now as Unix seconds, the unit of the programme guide's timestamps.
    /// </summary>
    public static long UnixNow() => DateTimeOffset.UtcNow.ToUnixTimeSeconds();
}
