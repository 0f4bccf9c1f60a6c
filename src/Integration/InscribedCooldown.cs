using System;

namespace ZalraRia.Edge.Integration;

// Named capability for a soft import of a Crucible per-player secondary cooldown factor, version-gated.
public static class InscribedCooldown
{
    /// <summary>
    /// Matched as an exact string; the version gates which factor format is accepted.
    /// </summary>
    public const string Capability = "cyribex.inscribe.secondary_cooldown";

    public static readonly Version Version = new(1, 0);

    // The factor is a multiplier on the source cooldown, clamped to [0.5, 1].
    public const float MinFactor = 0.5f;

    // Base cooldown (>0) times the clamped factor; any other input keeps the base cooldown exactly. Pure for testing.
    public static float Apply(float cooldown, float? factor) =>
        cooldown <= 0f || factor == null || float.IsNaN(factor.Value)
            ? Math.Max(0f, cooldown)
            : cooldown * Math.Min(1f, Math.Max(MinFactor, factor.Value));
}
