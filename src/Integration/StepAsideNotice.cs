namespace ZalraRia.Edge.Integration;

// A notice that an Edge module steps aside for its source plugins; the key takes the source names as {0}.
public readonly struct StepAsideNotice
{
    public StepAsideNotice(EdgeModule module, string sourceNames)
    {
        Module = module;
        SourceNames = sourceNames;
    }

    public EdgeModule Module { get; }

    public string SourceNames { get; }

    public string Key => KeyOf(Module);

    /// <summary>
    /// Example: a module named LastShield gives step_aside_lastshield. Renaming an enum value
    /// changes the key its translations must use.
    /// </summary>
    public static string KeyOf(EdgeModule module) => "step_aside_" + module.ToString().ToLowerInvariant();
}
