using System;
using ZalraRia.Edge.Config;

namespace ZalraRia.Edge.Secondaries;

/// <summary>Neutral Compendium copy, kept outside Unity rendering.</summary>
public static class CompendiumPage
{
    public const string TitleKey = "compendium_title";
    public const string IntroKey = "compendium_intro";
    public const string QuickstepNameKey = "compendium_quickstep_name";
    public const string QuickstepDescriptionKey = "compendium_quickstep_description";

    /// <summary>
    /// Only the fixed keys; per-preset name and description keys come from the catalog entries
    /// instead.
    /// </summary>
    public static readonly string[] Keys =
    {
        TitleKey,
        IntroKey,
        QuickstepNameKey,
        QuickstepDescriptionKey,
        GroupKey(PresetGroup.Ranged),
        GroupKey(PresetGroup.Melee),
        GroupKey(PresetGroup.BloodMagic),
        GroupKey(PresetGroup.SummonQuality),
    };

    /// <summary>Translation key for one Compendium group heading.</summary>
    public static string GroupKey(PresetGroup group) => group switch
    {
        PresetGroup.Ranged => "compendium_group_ranged",
        PresetGroup.Melee => "compendium_group_melee",
        PresetGroup.BloodMagic => "compendium_group_blood_magic",
        _ => "compendium_group_summon_quality",
    };

    /// <summary>Catalog order, with one blank line between groups.</summary>
    public static string Text(Func<string, string> text, bool quickstep)
    {
        var body = new System.Text.StringBuilder();
        body.Append("<color=#D6D6D6>").Append(text(IntroKey)).Append("</color>\n\n");
        if (quickstep)
        {
            body.Append(Heading(text(QuickstepNameKey))).Append(text(QuickstepDescriptionKey))
                .Append("\n\n\n");
        }
        // Starts as null so the first group heading gets no extra newline before it.
        PresetGroup? current = null;
        foreach (var entry in PresetCatalog.Entries)
        {
            // A heading is written each time the group changes, so entries of one group must sit
            // next to each other in the catalog or the heading repeats.
            if (current != entry.Group)
            {
                if (current.HasValue)
                {
                    // This is added to the previous entry's trailing "\n\n", so the gap before a
                    // new group is one line wider than the gap between entries.
                    body.Append('\n');
                }
                body.Append(Heading(text(GroupKey(entry.Group))));
                current = entry.Group;
            }
            body.Append("<color=orange><b>").Append(text(entry.NameKey)).Append("</b></color>\n")
                .Append(text(entry.DescriptionKey)).Append("\n\n");
        }
        // Drops the trailing newlines left by the last entry.
        return body.ToString().TrimEnd();
    }

    private static string Heading(string words) =>
        "<color=#FFD27A><b>" + words + "</b></color>\n\n";
}

public enum CooldownPanelPlace
{
    Hidden,
    Hud,
    InventoryPreview,
}

/// <summary>Screen placement of the cooldown window; an open window always hides it.</summary>
public static class CooldownPanelPlacement
{
    public static CooldownPanelPlace Place(bool windowOpen, bool inventoryOpen,
        bool inventoryCovered)
    {
        // An open window wins over any inventory state.
        if (windowOpen)
        {
            return CooldownPanelPlace.Hidden;
        }
        if (!inventoryOpen)
        {
            return CooldownPanelPlace.Hud;
        }
        // A covered inventory hides the panel instead of falling back to the HUD.
        return inventoryCovered ? CooldownPanelPlace.Hidden
            : CooldownPanelPlace.InventoryPreview;
    }
}

/// <summary>Skill-to-cooldown math and shared group keys for bar operations.</summary>
public static class Cooldowns
{
    /// <summary>Reduction at skill 100 with factor 1; never below zero.</summary>
    public static float Final(float baseCooldown, float skillLevel, float reductionFactor,
        bool noCooldowns)
    {
        if (noCooldowns)
        {
            return 0f;
        }
        // For example, skill 50 and factor 0.8 give a progress of 0.4, so a base of 10 becomes 6.
        // Skill above 100 is capped, and a NaN skill or factor counts as 0, which keeps the full
        // cooldown.
        float progress = Clamp01(skillLevel / 100f) * Clamp01(reductionFactor);
        // A negative base counts as 0.
        return Math.Max(0f, Math.Max(0f, baseCooldown) * (1f - progress));
    }

    /// <summary>Explicit group first, then the automatic family group, then a per-preset group.</summary>
    public static string Group(string explicitGroup, string automaticFamilyGroup,
        string domain, string presetKey)
    {
        // A whitespace-only group counts as missing; a used group is trimmed but keeps its case.
        if (!string.IsNullOrWhiteSpace(explicitGroup))
        {
            return explicitGroup.Trim();
        }
        if (!string.IsNullOrWhiteSpace(automaticFamilyGroup))
        {
            return automaticFamilyGroup.Trim();
        }
        // May be empty, and CooldownTable treats an empty group as uncounted.
        return PresetFallback(domain, presetKey);
    }

    /// <summary>Empty when domain or key is missing: "preset:" plus a missing domain is not a group name.</summary>
    public static string PresetFallback(string domain, string presetKey)
    {
        string presetDomain = Token(domain);
        string preset = Token(presetKey);
        // For example, " Melee " and "RiftTrail" give "preset:melee:rifttrail".
        return presetDomain.Length == 0 || preset.Length == 0
            ? "" : "preset:" + presetDomain + ":" + preset;
    }

    private static string Token(string value) =>
        string.IsNullOrWhiteSpace(value) ? "" : value.Trim().ToLowerInvariant();

    private static float Clamp01(float v)
    {
        // The explicit NaN check is needed because Math.Min and Math.Max return NaN for a NaN
        // argument.
        return float.IsNaN(v) ? 0f : Math.Min(1f, Math.Max(0f, v));
    }
}

/// <summary>In-memory cooldown groups; restart clears. The caller passes the current time.</summary>
public sealed class CooldownTable
{
    // Case-sensitive; keys are trimmed as-is.
    private readonly System.Collections.Generic.Dictionary<string, (double End, float Duration)> entries =
        new(StringComparer.Ordinal);

    /// <summary>Consumes the group and writes the full preset cooldown; false while one is active.</summary>
    public bool TryConsume(string group, double now, float duration)
    {
        if (string.IsNullOrWhiteSpace(group))
        {
            return true; // without a group nothing can be counted
        }
        string key = group.Trim();
        if (Active(key, now, out _))
        {
            return false; // refresh does not extend it, no new attack started
        }
        // Drops an expired entry, so a zero duration leaves no stale bar.
        entries.Remove(key);
        float full = Math.Max(0f, duration);
        if (full <= 0f)
        {
            return true; // no preset cooldown, no bar
        }
        // End is in the caller's clock; for example, now 100 and duration 8 store End 108.
        entries[key] = (now + full, full);
        return true;
    }

    public bool IsReady(string group, double now) =>
        string.IsNullOrWhiteSpace(group) || !Active(group.Trim(), now, out _);

    /// <summary>Seconds left for a counted operation.</summary>
    public float Remaining(string group, double now)
    {
        // An expired entry that is still stored reports 0.
        return string.IsNullOrWhiteSpace(group) || !Active(group.Trim(), now, out var e)
            ? 0f : (float)Math.Max(0d, e.End - now);
    }

    /// <summary>0 just started through 1 ready; uncounted groups are always ready.</summary>
    public float Progress(string group, double now)
    {
        if (string.IsNullOrWhiteSpace(group) || !Active(group.Trim(), now, out var entry)
            || entry.Duration <= 0f)
        {
            return 1f;
        }
        // For example, duration 10, End 108 and now 103 give 1 - 5/10 = 0.5.
        return (float)Math.Min(1d, Math.Max(0d,
            1d - (entry.End - now) / entry.Duration));
    }

    public void Clear() => entries.Clear();

    /// <summary>
    /// Expiry is strict: at now == End the group is ready. Expired entries stay stored until
    /// TryConsume on that key or Clear.
    /// </summary>
    private bool Active(string key, double now, out (double End, float Duration) entry) =>
        entries.TryGetValue(key, out entry) && entry.End > now;
}

/// <summary>Character state is written only through a valid view that this client owns.</summary>
public static class OwnedCharacterWrite
{
    /// <summary>
    /// Both conditions are required; either one alone refuses the write.
    /// </summary>
    public static bool Allowed(bool viewValid, bool isOwner) => viewValid && isOwner;
}
