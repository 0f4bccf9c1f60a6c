using System;
using System.Collections.Generic;
using ZalraRia.Edge.Config;

namespace ZalraRia.Edge.Secondaries;

/// <summary>The catalog groups, in catalog order.</summary>
public enum PresetGroup
{
    Ranged,
    Melee,
    BloodMagic,
    SummonQuality,
}

/// <summary>One Edge operation: catalog data plus its name and description keys.</summary>
public sealed class PresetInfo
{
    /// <summary>
    /// Only this assembly can create entries.
    /// </summary>
    internal PresetInfo(string key, string tokenKey, PresetGroup group, string iconPrefabName)
    {
        Key = key;
        TokenKey = tokenKey;
        Group = group;
        IconPrefabName = iconPrefabName;
    }

    public string Key { get; }

    /// <summary>Name without the "preset_" prefix; keys are derived, never stored.</summary>
    public string TokenKey { get; }
    public PresetGroup Group { get; }
    public string IconPrefabName { get; }
    /// <summary>
    /// For example, TokenKey "riftTrail" gives "preset_riftTrail_name" and
    /// "preset_riftTrail_description".
    /// </summary>
    public string NameKey => "preset_" + TokenKey + "_name";
    public string DescriptionKey => "preset_" + TokenKey + "_description";
    public override string ToString() => Key;
}

/// <summary>Every Edge preset, groups kept together in the order Ranged, Melee, BloodMagic, SummonQuality.</summary>
public static class PresetCatalog
{
    public static IReadOnlyList<PresetInfo> Entries { get; } = Array.AsReadOnly(Build());

    /// <summary>Finds an entry by key, ignoring case; the entry holds the catalog's own key.</summary>
    public static bool TryGet(string key, out PresetInfo info)
    {
        foreach (var entry in Entries)
        {
            if (string.Equals(entry.Key, key, StringComparison.OrdinalIgnoreCase))
            {
                info = entry;
                return true;
            }
        }
        info = null;
        return false;
    }

    /// <summary>The catalog key of a ranged choice; empty for Off.</summary>
    public static string Key(RangedPreset preset) =>
        preset == RangedPreset.Off ? "" : CamelCase(preset.ToString());

    /// <summary>The catalog key of a bomb choice; empty for Off and for Auto, which is not one preset.</summary>
    public static string Key(BombPreset preset) =>
        preset == BombPreset.Auto || preset == BombPreset.Off ? "" : CamelCase(preset.ToString());

    private static PresetInfo[] Build()
    {
        var entries = new List<PresetInfo>();
        void Add(PresetGroup group, string key)
        {
            // Choices without a preset give an empty key and no entry. No icon exists here, so the
            // icon prefab name is empty.
            if (key.Length > 0) entries.Add(new PresetInfo(key, key, group, ""));
        }
        foreach (RangedPreset p in Enum.GetValues(typeof(RangedPreset))) Add(PresetGroup.Ranged, Key(p));
        foreach (BombPreset p in Enum.GetValues(typeof(BombPreset))) Add(PresetGroup.Ranged, Key(p));
        foreach (MeleeFamily f in Enum.GetValues(typeof(MeleeFamily))) Add(PresetGroup.Melee, PresetSelection.MeleeKey(f));
        Add(PresetGroup.BloodMagic, "summonEmpower");
        Add(PresetGroup.BloodMagic, "shieldConvert");
        foreach (SummonQualityPreset p in Enum.GetValues(typeof(SummonQualityPreset)))
            Add(PresetGroup.SummonQuality, CamelCase(p.ToString()));
        return entries.ToArray();
    }

    /// <summary>For example, RiftTrail gives riftTrail.</summary>
    private static string CamelCase(string name) => char.ToLowerInvariant(name[0]) + name.Substring(1);
}

/// <summary>User's ranged operation picks, one selection per bar column.</summary>
public sealed class RangedChoices
{
    public RangedChoices(RangedPreset oneHandedElemental, RangedPreset fireballStaff,
        RangedPreset rapidStaff, RangedPreset lightningStaff, RangedPreset bow,
        RangedPreset crossbow, BombPreset bomb)
    {
        OneHandedElemental = oneHandedElemental;
        FireballStaff = fireballStaff;
        RapidStaff = rapidStaff;
        LightningStaff = lightningStaff;
        Bow = bow;
        Crossbow = crossbow;
        Bomb = bomb;
    }

    public RangedPreset OneHandedElemental { get; }
    public RangedPreset FireballStaff { get; }
    public RangedPreset RapidStaff { get; }
    public RangedPreset LightningStaff { get; }
    public RangedPreset Bow { get; }
    public RangedPreset Crossbow { get; }
    public BombPreset Bomb { get; }

    /// <summary>Copy with selected choices replaced; the original stays unchanged.</summary>
    public RangedChoices With(RangedPreset? oneHandedElemental = null,
        RangedPreset? fireballStaff = null, RangedPreset? rapidStaff = null,
        RangedPreset? lightningStaff = null, RangedPreset? bow = null,
        RangedPreset? crossbow = null, BombPreset? bomb = null) =>
        new(oneHandedElemental ?? OneHandedElemental, fireballStaff ?? FireballStaff,
            rapidStaff ?? RapidStaff, lightningStaff ?? LightningStaff, bow ?? Bow,
            crossbow ?? Crossbow, bomb ?? Bomb);

    /// <summary>Documented initial sub-bar picks; also the options' reset targets.</summary>
    public static RangedChoices Defaults { get; } = new(
        EdgeSettings.Ranged.OneHandedElementalPreset.Default,
        EdgeSettings.Ranged.FireballStaffPreset.Default,
        EdgeSettings.Ranged.RapidfireStaffPreset.Default,
        EdgeSettings.Ranged.LightningStaffPreset.Default,
        EdgeSettings.Ranged.BowPreset.Default,
        EdgeSettings.Ranged.CrossbowPreset.Default,
        EdgeSettings.Ranged.BombPreset.Default);
}

#region preset rows
/// <summary>One prefab to secondary preset entry, best-effort: repeated prefabs use the first row.</summary>
public sealed class PrefabEntry
{
    public PrefabEntry(string prefab, string preset, bool enabled)
    {
        // A null prefab becomes empty, so the later comparison does not throw. Preset may stay
        // null, and Resolve treats that as a row without a preset.
        Prefab = prefab ?? "";
        Preset = preset;
        Enabled = enabled;
    }
    /// <summary>Compared case-insensitively with the weapon's prefab name.</summary>
    public string Prefab { get; }
    /// <summary>One canonical key or the word none; ignored when unsuitable.</summary>
    public string Preset { get; }
    /// <summary>Disabled rows are skipped; first enabled matching row in saved order wins.</summary>
    public bool Enabled { get; }
}

#endregion
#region resolution
public enum ResolutionKind
{
    EdgePreset,
    KeepOwn,
}

/// <summary>Why a resolution came out as it did.</summary>
public enum ResolutionReason
{
    ModuleOff,
    PrefabNone,
    PrefabEntry,
    ForeignSecondary,
    Automatic,
    GroupOff,
    NoFamily,
}

/// <summary>Outcome of resolving one effective operation for the equipped secondary.</summary>
public readonly struct PresetResolution
{
    private PresetResolution(ResolutionKind kind, string presetKey, ResolutionReason reason)
    {
        Kind = kind;
        PresetKey = presetKey;
        Reason = reason;
    }
    public ResolutionKind Kind { get; }
    /// <summary>Canonical key; empty when the secondary stays untouched.</summary>
    public string PresetKey { get; }
    public ResolutionReason Reason { get; }
    internal static PresetResolution Preset(string key, ResolutionReason r)
    {
        return new PresetResolution(ResolutionKind.EdgePreset, key, r);
    }
    internal static PresetResolution Own(ResolutionReason r)
    {
        // KeepOwn always carries an empty key.
        return new PresetResolution(ResolutionKind.KeepOwn, "", r);
    }
    public override string ToString()
    {
        return Kind == ResolutionKind.KeepOwn
            ? "own secondary (" + Reason + ")"
            : PresetKey + " (" + Reason + ")";
    }
}

/// <summary>Pure resolve rules: master switch, prefab rows, then automatic choice by family.</summary>
public static class PresetSelection
{
    /// <summary>Only valid in a row: keep the vanilla secondary here.</summary>
    public const string NonePreset = "none";

    /// <summary>Resolve one effective operation.</summary>
    /// <exception cref="ArgumentNullException">weapon or choices is null.</exception>
    public static PresetResolution Resolve(WeaponFacts weapon, RangedChoices choices,
        IEnumerable<PrefabEntry> entries, bool foreignSecondary, bool moduleEnabled,
        ICollection<string> warnings = null)
    {
        if (weapon == null) throw new ArgumentNullException("weapon");
        if (choices == null) throw new ArgumentNullException("choices");
        // Returns before rows are read, so a switched-off module adds no warnings.
        if (!moduleEnabled) return PresetResolution.Own(ResolutionReason.ModuleOff);
        // All matches are collected only so duplicates can be counted for the warning; resolution
        // uses the first.
        var matches = new List<PrefabEntry>();
        if (entries != null)
        {
            foreach (var e in entries)
            {
                // Null and disabled rows are ignored and are not counted as duplicates.
                if (e != null && e.Enabled && string.Equals(e.Prefab, weapon.PrefabName,
                    StringComparison.OrdinalIgnoreCase)) matches.Add(e);
            }
        }
        // A null warnings collection means rules apply silently.
        if (matches.Count > 1 && warnings != null)
        {
            warnings.Add(weapon.PrefabName + ": " + matches.Count
                + " enabled entries; the first is used.");
        }
        var row = matches.Count > 0 ? matches[0] : null;
        // A matching row with a blank preset falls through to the foreign check and the automatic
        // choice without a warning.
        if (row != null && !string.IsNullOrWhiteSpace(row.Preset))
        {
            var token = row.Preset.Trim();
            // "none" is matched case-insensitively and keeps the own secondary regardless of the
            // foreign flag.
            if (string.Equals(token, NonePreset, StringComparison.OrdinalIgnoreCase))
            {
                return PresetResolution.Own(ResolutionReason.PrefabNone);
            }
            // Summon quality presets are catalog entries but not secondary attacks, so rows naming
            // them are rejected like unknown names.
            if (PresetCatalog.TryGet(token, out PresetInfo info)
                && info.Group != PresetGroup.SummonQuality)
            {
                // Returns the catalog's key, not the row's text.
                return PresetResolution.Preset(info.Key, ResolutionReason.PrefabEntry);
            }
            if (warnings != null)
            {
                warnings.Add(weapon.PrefabName + ": preset \"" + token
                    + "\" is not a secondary attack preset; the automatic preset is used.");
            }
        }
        // A valid row overrides a foreign secondary; the foreign flag only blocks the automatic
        // choice.
        if (foreignSecondary) return PresetResolution.Own(ResolutionReason.ForeignSecondary);
        return Automatic(weapon, choices);
    }

    /// <summary>Blood magic family first, then the ranged sub-bar choice, then the fixed melee mapping.</summary>
    private static PresetResolution Automatic(WeaponFacts weapon, RangedChoices choices)
    {
        // Blood families are checked before ranged and melee, so a weapon that fits several
        // families gets the blood preset.
        switch (WeaponFamilies.Blood(weapon))
        {
            case BloodFamily.Summon:
                return PresetResolution.Preset("summonEmpower", ResolutionReason.Automatic);
            case BloodFamily.Shield:
                return PresetResolution.Preset("shieldConvert", ResolutionReason.Automatic);
        }
        switch (WeaponFamilies.Ranged(weapon))
        {
            case RangedFamily.Bomb:
                // Auto picks a bomb preset from the area flag; Off has no catalog key.
                string bomb = choices.Bomb == BombPreset.Auto
                    ? weapon.BombHasArea ? "overchargedBomb" : "stickyDetonator"
                    : PresetCatalog.Key(choices.Bomb);
                // An empty catalog key for the bomb choice keeps the own secondary as GroupOff.
                return bomb.Length == 0 ? PresetResolution.Own(ResolutionReason.GroupOff)
                    : PresetResolution.Preset(bomb, ResolutionReason.Automatic);
            case RangedFamily.None:
                break;
            default:
                // Any ranged family other than Bomb and None ends here; it never reaches the melee
                // mapping.
                RangedPreset choice = Choice(WeaponFamilies.Ranged(weapon), choices);
                string key = PresetCatalog.Key(choice);
                return key.Length == 0 ? PresetResolution.Own(ResolutionReason.GroupOff)
                    : PresetResolution.Preset(key, ResolutionReason.Automatic);
        }
        // Reached only for RangedFamily.None, after no Summon or Shield blood family matched.
        string melee = MeleeKey(WeaponFamilies.Melee(weapon));
        return melee.Length == 0 ? PresetResolution.Own(ResolutionReason.NoFamily)
            : PresetResolution.Preset(melee, ResolutionReason.Automatic);
    }

    /// <summary>User's per-family choice; other families have none.</summary>
    private static RangedPreset Choice(RangedFamily family, RangedChoices choices)
    {
        switch (family)
        {
            case RangedFamily.OneHandedElemental: return choices.OneHandedElemental;
            case RangedFamily.FireballStaff: return choices.FireballStaff;
            case RangedFamily.RapidStaff: return choices.RapidStaff;
            // The reload staff family reads the lightning staff column.
            case RangedFamily.ReloadStaff: return choices.LightningStaff;
            case RangedFamily.Bow: return choices.Bow;
            case RangedFamily.Crossbow: return choices.Crossbow;
            default: return RangedPreset.Off;
        }
    }

    /// <summary>Fixed melee mapping; other families get no preset.</summary>
    public static string MeleeKey(MeleeFamily family)
    {
        switch (family)
        {
            case MeleeFamily.Knives: return "sneakAmbush";
            case MeleeFamily.OneHandedSword: return "riftTrail";
            case MeleeFamily.TwoHandedSword: return "cleavingThrust";
            case MeleeFamily.OneHandedClub: return "launchSlam";
            case MeleeFamily.Unarmed: return "knockbackChain";
            case MeleeFamily.Sledge: return "aftershock";
            case MeleeFamily.Battleaxe: return "impactBurst";
            case MeleeFamily.Polearm: return "spinningSweep";
            case MeleeFamily.Spear: return "spearRain";
            case MeleeFamily.OneHandedAxe: return "boomerang";
            case MeleeFamily.Pickaxe: return "fractureLine";
            case MeleeFamily.Farming: return "harvestSweep";
            // An empty key makes Automatic keep the own secondary with NoFamily.
            default: return "";
        }
    }
}
#endregion
#region weapon facts
/// <summary>The weapon's skill, mirroring the game's; None is no weapon.</summary>
public enum WeaponSkill
{
    None,
    Swords,
    Knives,
    Clubs,
    Polearms,
    Spears,
    Axes,
    Bows,
    Crossbows,
    ElementalMagic,
    BloodMagic,
    Unarmed,
    Pickaxes,
    Farming,
}

/// <summary>The weapon's item type, mirroring the game's; None is no weapon.</summary>
public enum WeaponItemType
{
    None,
    OneHandedWeapon,
    TwoHandedWeapon,
    Shield,
}

/// <summary>An attack's type, mirroring the game's; Projectile is a thrown or shot attack.</summary>
public enum AttackKind
{
    None,
    Projectile,
}

/// <summary>Datablock snapshot, safe to examine outside the game.</summary>
public sealed class WeaponFacts
{
    public string PrefabName { get; set; } = "";
    public WeaponSkill Skill { get; set; }
    public WeaponItemType ItemType { get; set; }
    public bool HasPrimary { get; set; }
    public string PrimaryAnimation { get; set; } = "";
    public AttackKind PrimaryAttackKind { get; set; }
    public bool PrimaryHasProjectile { get; set; }
    public bool PrimaryProjectileHasAoe { get; set; }
    public bool PrimaryProjectileHasSpawnAbility { get; set; }
    public bool PrimaryProjectileIsIProjectile { get; set; }
    public bool PrimarySpawnsSummon { get; set; }
    public bool PrimaryRequiresReload { get; set; }
    public string AmmoType { get; set; } = "";
    public bool HasSecondary { get; set; }
    public string SecondaryAnimation { get; set; } = "";
    public AttackKind SecondaryAttackKind { get; set; }
    public bool BombHasArea { get; set; }

    /// <summary>Shallow copy, so the source stays unchanged.</summary>
    public WeaponFacts Clone() => (WeaponFacts)MemberwiseClone();

    /// <summary>Copy changed by the given action; the source stays unchanged.</summary>
    public WeaponFacts With(Action<WeaponFacts> change)
    {
        // Throws before cloning, so a null action creates no copy.
        if (change == null) throw new ArgumentNullException("change");
        var c = Clone();
        change(c);
        return c;
    }
}

public enum BloodFamily
{
    None,
    Summon,
    Shield,
}

public enum RangedFamily
{
    None,
    OneHandedElemental,
    FireballStaff,
    RapidStaff,
    ReloadStaff,
    Bow,
    Crossbow,
    Bomb,
}

public enum MeleeFamily
{
    None,
    Knives,
    OneHandedSword,
    TwoHandedSword,
    OneHandedClub,
    Sledge,
    OneHandedAxe,
    Battleaxe,
    Polearm,
    Spear,
    Unarmed,
    Pickaxe,
    Farming,
}

/// <summary>The weapon families, read only from the facts' fields.</summary>
public static class WeaponFamilies
{
    public static BloodFamily Blood(WeaponFacts weapon)
    {
        if (weapon.Skill != WeaponSkill.BloodMagic)
        {
            return BloodFamily.None;
        }
        // A primary that spawns a summon makes a summoning staff.
        if (weapon.PrimarySpawnsSummon)
        {
            return BloodFamily.Summon;
        }
        // A primary without a projectile is the protective cast.
        return weapon.HasPrimary && !weapon.PrimaryHasProjectile ? BloodFamily.Shield : BloodFamily.None;
    }

    public static RangedFamily Ranged(WeaponFacts weapon)
    {
        switch (weapon.Skill)
        {
            case WeaponSkill.Bows: return RangedFamily.Bow;
            case WeaponSkill.Crossbows: return RangedFamily.Crossbow;
            case WeaponSkill.ElementalMagic:
                // A one-handed item is no staff; staves are told apart by their primary.
                if (weapon.ItemType == WeaponItemType.OneHandedWeapon) return RangedFamily.OneHandedElemental;
                if (weapon.PrimaryRequiresReload) return RangedFamily.ReloadStaff;
                return weapon.PrimaryProjectileHasAoe ? RangedFamily.FireballStaff : RangedFamily.RapidStaff;
            case WeaponSkill.BloodMagic: return RangedFamily.None;
            // A thrown projectile primary of no ranged or magic skill is a bomb.
            default:
                return weapon.PrimaryAttackKind == AttackKind.Projectile && weapon.PrimaryHasProjectile
                    ? RangedFamily.Bomb : RangedFamily.None;
        }
    }

    public static MeleeFamily Melee(WeaponFacts weapon)
    {
        // Only a weapon held in one or two hands has a melee family; a shield or any other item has none.
        bool oneHanded = weapon.ItemType == WeaponItemType.OneHandedWeapon;
        if (!oneHanded && weapon.ItemType != WeaponItemType.TwoHandedWeapon)
        {
            return MeleeFamily.None;
        }
        switch (weapon.Skill)
        {
            case WeaponSkill.Knives: return MeleeFamily.Knives;
            // Swords, clubs and axes split by hands.
            case WeaponSkill.Swords: return oneHanded ? MeleeFamily.OneHandedSword : MeleeFamily.TwoHandedSword;
            case WeaponSkill.Clubs: return oneHanded ? MeleeFamily.OneHandedClub : MeleeFamily.Sledge;
            case WeaponSkill.Axes: return oneHanded ? MeleeFamily.OneHandedAxe : MeleeFamily.Battleaxe;
            case WeaponSkill.Polearms: return MeleeFamily.Polearm;
            case WeaponSkill.Spears: return MeleeFamily.Spear;
            case WeaponSkill.Unarmed: return MeleeFamily.Unarmed;
            case WeaponSkill.Pickaxes: return MeleeFamily.Pickaxe;
            case WeaponSkill.Farming: return MeleeFamily.Farming;
            default: return MeleeFamily.None;
        }
    }
}
#endregion
