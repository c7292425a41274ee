global using EmptyValues = TextHelper;

using System;
using System.Text;
using System.Text.RegularExpressions;

/// <summary>
/// Text rules shared by the pages and clients. Each short name and its long twin are one member:
/// the one calls the other.
/// </summary>
public static class TextHelper
{
    public const string afx = "";

    public static readonly Encoding aga = new UTF8Encoding(false);

    private static readonly Regex MacPattern = new Regex("^[0-9A-Fa-f]{2}(:[0-9A-Fa-f]{2}){5}$");

    public static string Empty => afx;

    public static bool agh(string text) => string.IsNullOrWhiteSpace(text);

    public static bool IsBlank(string text) => agh(text);

    /// <summary>
    /// True only for an absolute http or https address.
    /// </summary>
    public static bool agg(string text)
    {
        return Uri.TryCreate(text, UriKind.Absolute, out var uri) && (uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps);
    }

    public static bool IsValidAddress(string text) => agg(text);

    /// <summary>
    /// Six pairs of hex digits split by colons, such as 00:1A:79:12:34:56.
    /// </summary>
    public static bool IsValidMac(string text) => text != null && MacPattern.IsMatch(text);

    public static string bqj(string text) => text == null ? afx : text.Trim();

    public static bool agf(string text, string value) => text.Contains(value);

    public static string agf(string text, char[] trimChars) => text == null ? afx : text.Trim(trimChars);

    /// <summary>
    /// Now as Unix seconds, the unit of the programme guide's timestamps.
    /// </summary>
    public static long agf() => DateTimeOffset.UtcNow.ToUnixTimeSeconds();
}
