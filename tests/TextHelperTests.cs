using Xunit;

public class TextHelperTests
{
    [Fact]
    public void AddressMustBeAbsoluteHttpOrHttps()
    {
        // Only absolute http and https addresses pass; no scheme, a relative path, empty and null
        // all give false without throwing.
        Assert.True(TextHelper.IsValidAddress("http://portal.test:8080/c/"));
        Assert.True(TextHelper.IsValidAddress("https://portal.test"));
        Assert.False(TextHelper.IsValidAddress("ftp://portal.test/"));
        Assert.False(TextHelper.IsValidAddress("portal.test/c/"));
        Assert.False(TextHelper.IsValidAddress("/c/"));
        Assert.False(TextHelper.IsValidAddress(""));
        Assert.False(TextHelper.IsValidAddress(null));
    }

    [Fact]
    public void MacMustBeSixHexPairsSplitByColons()
    {
        // Hex letters of either case pass; dashes, a non-hex letter, five or seven pairs fail.
        Assert.True(TextHelper.IsValidMac("00:1A:79:ab:CD:ef"));
        Assert.False(TextHelper.IsValidMac("00:1A:79:AB:CD"));
        Assert.False(TextHelper.IsValidMac("00-1A-79-AB-CD-EF"));
        Assert.False(TextHelper.IsValidMac("00:1A:79:AB:CD:EG"));
        Assert.False(TextHelper.IsValidMac("00:1A:79:AB:CD:EF:01"));
        Assert.False(TextHelper.IsValidMac(""));
        Assert.False(TextHelper.IsValidMac(null));
    }
}
