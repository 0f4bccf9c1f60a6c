namespace ZalraRia.Edge.Localization;

// One text key and the number of runtime values substituted into its text.
public readonly struct TextKey
{
    public TextKey(
        string key,
        int arguments
    )
    {
        Key = key;
        Arguments = arguments;
    }

    public string Key { get; }

    // Number of runtime values substituted into the text.
    public int Arguments { get; }

    public override string ToString() => Key;
}
