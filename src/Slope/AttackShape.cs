/*
 * Builds the melee hit volume for one attack when slope assistance applies, and keeps the original
 * values so they can be put back. Callers wrap the options in SlopeSettings, describe the attack
 * in SlopeFacts, and pass the vanilla AttackShape to SlopeAssist.Decide. A null result means the
 * vanilla shape stays as it is. SlopeRestore holds one saved shape, and Take succeeds only once
 * after each Save.
 */
using System;
using ZalraRia.Edge.Config;

namespace ZalraRia.Edge.Slope;

/// <summary>Melee hit volume: height, forward offset and maximum pitch.</summary>
public readonly struct AttackShape : IEquatable<AttackShape>
{
    public AttackShape(float height, float offset, float maxYAngle)
    {
        Height = height;
        Offset = offset;
        MaxYAngle = maxYAngle;
    }

    public float Height { get; }
    public float Offset { get; }
    public float MaxYAngle { get; }

    /// <summary>
    /// Uses float.Equals, so two NaN fields count as equal here, unlike with ==.
    /// </summary>
    public bool Equals(AttackShape other) =>
        Height.Equals(other.Height) && Offset.Equals(other.Offset)
        && MaxYAngle.Equals(other.MaxYAngle);

    public override bool Equals(object obj) => obj is AttackShape other && Equals(other);

    public override int GetHashCode() => (Height, Offset, MaxYAngle).GetHashCode();

    public override string ToString() =>
        "height " + Height + ", offset " + Offset + ", max pitch " + MaxYAngle;
}

/// <summary>Situation of one attack: who swings, with what, and on which ground.</summary>
public readonly struct SlopeFacts
{
    public SlopeFacts(bool localPlayer, bool melee, float groundSlopeDegrees,
        float? targetVerticalOffset)
    {
        LocalPlayer = localPlayer;
        Melee = melee;
        GroundSlopeDegrees = groundSlopeDegrees;
        TargetVerticalOffset = targetVerticalOffset;
    }

    public bool LocalPlayer { get; }
    public bool Melee { get; }
    public float GroundSlopeDegrees { get; }
    public float? TargetVerticalOffset { get; }
}

/// <summary>Slope options, normalized on construction.</summary>
public readonly struct SlopeSettings
{
    public SlopeSettings(SlopeMode mode, float height, float offset, float slopeThreshold,
        float maxPitch)
    {
        // Each value passes through its EdgeSettings entry here, so every instance holds
        // normalized values, Defaults included.
        Mode = EdgeSettings.Slope.Mode.Normalize(mode);
        Height = EdgeSettings.Slope.AttackHeight.Normalize(height);
        Offset = EdgeSettings.Slope.AttackOffset.Normalize(offset);
        SlopeThreshold = EdgeSettings.Slope.AdaptiveSlopeThreshold.Normalize(slopeThreshold);
        MaxPitch = EdgeSettings.Slope.AdaptiveMaxPitch.Normalize(maxPitch);
    }

    public static SlopeSettings Defaults => new(
        EdgeSettings.Slope.Mode.Default,
        EdgeSettings.Slope.AttackHeight.Default,
        EdgeSettings.Slope.AttackOffset.Default,
        EdgeSettings.Slope.AdaptiveSlopeThreshold.Default,
        EdgeSettings.Slope.AdaptiveMaxPitch.Default);

    public SlopeMode Mode { get; }
    public float Height { get; }
    public float Offset { get; }
    public float SlopeThreshold { get; }
    public float MaxPitch { get; }
}

public static class SlopeAssist
{
    public const float TargetTriggerHeight = 0.5f;

    public static AttackShape? Decide(SlopeSettings settings, SlopeFacts facts, AttackShape vanilla)
    {
        if (settings.Mode == SlopeMode.Vanilla || !facts.LocalPlayer
            || !facts.Melee)
        {
            return null;
        }
        // Example in Adaptive mode with a vanilla pitch of 30 and a threshold of 15: ground at 20
        // degrees triggers, and a MaxPitch of 45 gives 45. A MaxPitch of 20 keeps 30, because
        // Math.Max never lowers the vanilla pitch.
        float pitch = vanilla.MaxYAngle;
        if (settings.Mode == SlopeMode.Adaptive && Triggered(settings, facts))
        {
            pitch = Math.Max(vanilla.MaxYAngle, settings.MaxPitch);
        }
        // In every mode other than Vanilla, height and offset come from the settings even when
        // nothing triggered; only the pitch can stay vanilla.
        return new AttackShape(settings.Height, settings.Offset, pitch);
    }

    private static bool Triggered(SlopeSettings settings, SlopeFacts facts)
    {
        float degrees = facts.GroundSlopeDegrees;
        // A NaN or infinite slope is not compared, so it falls through to the target check.
        if (!float.IsNaN(degrees) && !float.IsInfinity(degrees) && degrees >= settings.SlopeThreshold)
        {
            return true;
        }
        var offset = facts.TargetVerticalOffset;
        // Works in both directions: an offset of -0.6 or 0.6 meets the 0.5 height, and 0.4 does
        // not. A missing offset never triggers.
        return offset.HasValue && !float.IsNaN(offset.Value) && !float.IsInfinity(offset.Value)
            && Math.Abs(offset.Value) >= TargetTriggerHeight;
    }
}

/// <summary>Holds the original attack values until they are put back once.</summary>
public sealed class SlopeRestore
{
    private AttackShape saved;

    public bool Pending { get; private set; }

    /// <summary>
    /// A second Save overwrites the stored shape without checking Pending.
    /// </summary>
    public void Save(AttackShape original)
    {
        saved = original;
        Pending = true;
    }

    public AttackShape Take()
    {
        if (!Pending)
        {
            throw new InvalidOperationException("No saved attack values.");
        }
        // Clearing Pending first makes a second Take throw until the next Save.
        Pending = false;
        return saved;
    }
}
