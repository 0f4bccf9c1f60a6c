namespace ZalraRia.Edge.Config
{
    /// <summary>Text exactly as typed; null is empty.</summary>
    public static class TextRules
    {
        public static string Verbatim(string text) => text ?? "";
    }
}
