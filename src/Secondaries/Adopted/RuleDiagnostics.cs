using global::System;

namespace ZalraRia.Edge.Secondaries.Adopted;

// Fallback diagnostic channel for the adopted tables. Nothing is written until a handler is attached.
internal static class RuleDiagnostics
{
    internal static Action<string> OnInfo;

    internal static Action<string> OnWarning;

    internal static Action<string> OnError;

    /// <summary>
    /// Each call reads the field once and invokes it only when a handler is attached, so nothing is
    /// thrown or written while none is.
    /// </summary>
    internal static void Info(string text) => OnInfo?.Invoke(text);

    internal static void Warning(string text) => OnWarning?.Invoke(text);

    internal static void Error(string text) => OnError?.Invoke(text);
}
