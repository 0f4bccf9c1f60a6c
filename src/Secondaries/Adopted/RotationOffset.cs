namespace ZalraRia.Edge.Secondaries.Adopted;

// Euler offset the ranged launch applies to the thrown weapon.
internal readonly struct RotationOffset
{
    public RotationOffset(float x, float y, float z)
    {
        X = x;
        Y = y;
        Z = z;
    }

    public readonly float X;

    public readonly float Y;

    public readonly float Z;

    /// <summary>
    /// The default value has all three components at zero, so Zero and default(RotationOffset) are
    /// the same offset.
    /// </summary>
    public static RotationOffset Zero => default;
}
