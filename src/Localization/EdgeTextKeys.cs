using System;
using System.Collections.Generic;
using System.Linq;
using ZalraRia.Edge.Integration;
using ZalraRia.Edge.Secondaries;

namespace ZalraRia.Edge.Localization;

// Named constants and text-operation metadata mirroring the English file tables.
public static class EdgeTextKeys
{
    // Rendered by the Advanced Mode off states. Exact source text: "'Advanced Mode' is disabled", "Required module 'Crucible' is missing".
    public const string OffNoCrucible = "off_no_crucible";

    // Source: "Required module 'Edge' is disabled".
    public const string OffNoEdge = "off_no_edge";

    // Source: "Recovered {0} section(s) from pre-rename file {1}".
    public const string ImportDone = "import_done";

    // Rendered once when the no-cooldown cheat turns on.
    public const string CheatNoSecondaryCooldowns = "cheat_no_secondary_cooldowns";

    // Rendered by the hold/detonate hint writers.
    public const string HintSecondary = "hint_secondary";

    public const string HintDetonate = "hint_detonate";

    // Rendered by the active and cooldown tooltip writers.
    public const string TooltipSecondary = "tooltip_secondary";

    public const string TooltipCooldown = "tooltip_cooldown";

    // Rendered by the hotkey-ready message and the detonate missing-mod message.
    public const string HudReady = "hud_ready";

    // The fixed keys, followed by the generated module, preset and compendium keys in All.
    internal static readonly TextKey[] Fixed =
    [
        new(OffNoCrucible, 0),
        new(OffNoEdge, 0),
        new(ImportDone, 2),
        new(CheatNoSecondaryCooldowns, 0),
        new(HintSecondary, 0),
        new(HintDetonate, 0),
        new(TooltipSecondary, 1),
        new(TooltipCooldown, 1),
        new(HudReady, 0),
        new("tooltip_summon_quality", 0),
        new("tooltip_stamina", 1),
        new("tooltip_eitr", 1),
        new("tooltip_health", 1),
        new("page_health_max", 0),
        new("page_health_current", 0),
        new("page_health_experience", 1),
        new("page_summon_lifetime", 1),
        new("page_cooldown_reduction", 3),
        new("page_ambush_charge", 2),
        new("hud_empower", 0),
        new("summon_name_format", 1),
        new("dodge_cancel_description", 0),
        new("page_dodge_cancel", 0),
        new("keep_crossbow_loaded_description", 0),
        new("arrow_recovery_chance_description", 0),
        new("bow_zoom_description", 0),
        new("bow_zoom_factor_description", 0),
        new("draw_indicator_description", 0),
    ];

    /// <summary>
    /// Built once at type load; the generated keys come from the module enum, the preset catalog
    /// and the compendium page. A new enum value or preset adds keys without an edit here.
    /// Step-aside keys take one argument: the source names.
    /// </summary>
    public static IReadOnlyList<TextKey> All { get; } =
        Array.AsReadOnly(
            Fixed.Concat(
                    Enum.GetValues(typeof(EdgeModule))
                        .Cast<EdgeModule>()
                        .Select(m => new TextKey(StepAsideNotice.KeyOf(m), 1))
                )
                .Concat(
                    PresetCatalog.Entries.SelectMany(
                        p => new[] { new TextKey(p.NameKey, 0), new TextKey(p.DescriptionKey, 0) }
                    )
                )
                .Concat(CompendiumPage.Keys.Select(k => new TextKey(k, 0)))
                .ToArray()
        );
}
