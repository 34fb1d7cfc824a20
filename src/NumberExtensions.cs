using System.Globalization;

public static class NumberExtensions
{
    /// <summary>
    /// Digits in groups of three split by single spaces, whatever the culture: 1234567 gives "1 234 567".
    /// </summary>
    public static string ToSpacedString(this long value)
    {
        NumberFormatInfo format = new NumberFormatInfo();
        format.NumberGroupSeparator = " ";
        return value.ToString("#,0", format);
    }
}
