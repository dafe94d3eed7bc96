namespace TorveLia.IRWIN.Utility
{
    /// <summary>Formats IDs the way IRWIN writes GlobalIDs: upper case in braces, {XXXXXXXX-XXXX-XXXX-XXXX-XXXXXXXXXXXX}.</summary>
    public static class Formatter
    {
        public static string FormatGuid<T>(T guid)
        {
            return "{" + guid.ToString().ToUpperInvariant() + "}";
        }
    }
}
