/// <summary>The axis a thrown weapon's picture spins about while it travels.</summary>
internal static class ProjectileSpinAxis
{
    internal const string None = "none";
    internal const string Horizontal = "horizontal";
    internal const string Vertical = "vertical";

    /// <summary>Case-insensitive match of the saved vocabulary; anything else gives the empty string.</summary>
    internal static string Normalize(string raw)
    {
        // Null and whitespace give "". The result is always one of the three constants or "", for
        // example " Vertical " gives "vertical".
        string value = raw?.Trim() ?? "";
        if (value.Length == 0) return "";
        if (value.Equals(None, System.StringComparison.OrdinalIgnoreCase)) return None;
        if (value.Equals(Horizontal, System.StringComparison.OrdinalIgnoreCase)) return Horizontal;
        return value.Equals(Vertical, System.StringComparison.OrdinalIgnoreCase) ? Vertical : "";
    }
}
