namespace ZalraRia.Edge.Integration;

public sealed class ModuleSource
{
    internal ModuleSource(
        string guid,
        string name
    )
    {
        Guid = guid;
        Name = name;
    }

    public string Guid { get; }

    // Text substitution value for the notice.
    public string Name { get; }
}
