/*
 * Covers the secondary-attack layer: cooldown math, cooldown group names, the per-group timer
 * table, where the cooldown panel is placed, the gate on writing to a character, and the
 * Compendium page text. PresetSelection picks a preset for a weapon from its WeaponFacts, prefab
 * rows, ranged choices and two flags. The Weapon helper builds facts with a primary projectile
 * attack, and the theory rows change one fact at a time to show which fact picks each family
 * preset. Adopted YAML domains and spin-axis normalization close the file.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZalraRia.Edge.Config;
using ZalraRia.Edge.Integration;
using ZalraRia.Edge.Secondaries;
using ZalraRia.Edge.Secondaries.Adopted;

namespace ZalraRia.Edge.Tests;

public class SecondariesTests
{
    /// <summary>
    /// The rows fit base × (1 − factor × min(skill, 100) / 100): 10 × (1 − 0.8 × 0.5) = 6, and 10 ×
    /// (1 − 1 × 1) = 0 with a skill of 150. A NaN skill leaves 10, a negative base gives 0, and
    /// noCooldowns forces 0.
    /// </summary>
    [Theory]
    [InlineData(10f, 50f, 0.8f, false, 6f)]
    [InlineData(10f, 150f, 1f, false, 0f)]
    [InlineData(10f, float.NaN, 1f, false, 10f)]
    [InlineData(-3f, 0f, 0f, false, 0f)]
    [InlineData(10f, 0f, 0f, true, 0f)]
    public void Final_cooldown_shrinks_with_skill(float baseCooldown, float skill, float factor, bool noCooldowns, float expected) =>
        Assert.Equal(expected, Cooldowns.Final(baseCooldown, skill, factor, noCooldowns), 4);

    /// <summary>
    /// A trimmed explicit group wins, then a trimmed family. Otherwise the group is "preset:" plus
    /// the trimmed, lower-cased domain, ":" and the lower-cased preset. An empty domain gives ""
    /// even when a preset is given.
    /// </summary>
    [Theory]
    [InlineData(" Bow ", "family", "Melee", "riftTrail", "Bow")]
    [InlineData(" ", " family ", "Melee", "riftTrail", "family")]
    [InlineData(null, "", " Melee ", "RiftTrail", "preset:melee:rifttrail")]
    [InlineData(null, null, "", "riftTrail", "")]
    public void Group_prefers_explicit_then_family_then_preset(string explicitGroup, string family, string domain, string preset, string expected) =>
        Assert.Equal(expected, Cooldowns.Group(explicitGroup, family, domain, preset));

    /// <summary>
    /// The factor multiplies the cooldown but never below half, so 0.2 gives 5, not 2. A factor
    /// above 1 does not lengthen the cooldown, null or NaN leaves it unchanged, and a negative
    /// cooldown becomes 0.
    /// </summary>
    [Theory]
    [InlineData(10f, 0.8f, 8f)]
    [InlineData(10f, 0.2f, 5f)]
    [InlineData(10f, 2f, 10f)]
    [InlineData(10f, null, 10f)]
    [InlineData(10f, float.NaN, 10f)]
    [InlineData(-1f, 0.5f, 0f)]
    public void Inscriptions_shorten_cooldowns_at_most_by_half(float cooldown, float? factor, float expected) =>
        Assert.Equal(expected, InscribedCooldown.Apply(cooldown, factor));

    [Fact]
    public void A_cooldown_group_is_refused_while_active_and_ready_at_its_end()
    {
        // Group names are trimmed but case matters: " bow " is blocked by "bow", while "Bow" is
        // free. At 105, 5 of 10 remain and Progress is 0.5. The group is ready again exactly at
        // 110, and a consume of zero length leaves it ready.
        var table = new CooldownTable();

        Assert.True(table.TryConsume("bow", 100, 10f));
        Assert.False(table.TryConsume(" bow ", 101, 10f));
        Assert.False(table.IsReady("bow", 105));
        Assert.Equal(5f, table.Remaining("bow", 105));
        Assert.Equal(0.5f, table.Progress("bow", 105));
        Assert.True(table.IsReady("Bow", 105));
        Assert.True(table.IsReady("bow", 110));
        Assert.True(table.TryConsume("bow", 110, 0f));
        Assert.True(table.IsReady("bow", 110));
        // A blank group is accepted, but its Progress reads 1 at once, so it holds no timer.
        Assert.True(table.TryConsume(" ", 110, 10f));
        Assert.Equal(1f, table.Progress(" ", 110));
    }

    /// <summary>
    /// Any open window hides the panel. With no inventory the covered flag has no effect and the
    /// panel goes to the Hud. An uncovered inventory shows the preview, and a covered one hides it.
    /// </summary>
    [Theory]
    [InlineData(true, true, false, CooldownPanelPlace.Hidden)]
    [InlineData(false, false, true, CooldownPanelPlace.Hud)]
    [InlineData(false, true, false, CooldownPanelPlace.InventoryPreview)]
    [InlineData(false, true, true, CooldownPanelPlace.Hidden)]
    public void The_cooldown_panel_follows_the_open_windows(bool window, bool inventory, bool covered, CooldownPanelPlace expected) =>
        Assert.Equal(expected, CooldownPanelPlacement.Place(window, inventory, covered));

    [Fact]
    public void Character_writes_need_a_valid_owned_view()
    {
        // A write needs both flags true.
        Assert.True(OwnedCharacterWrite.Allowed(true, true));
        Assert.False(OwnedCharacterWrite.Allowed(true, false));
        Assert.False(OwnedCharacterWrite.Allowed(false, true));
    }

    [Fact]
    public void The_Compendium_lists_every_preset_once_under_its_group_heading()
    {
        // The localizer echoes each key in brackets, so the page shows which key lands where. It
        // opens with the intro in grey and includes the quickstep description when quickstep is
        // true.
        string page = CompendiumPage.Text(key => "[" + key + "]", quickstep: true);

        Assert.StartsWith("<color=#D6D6D6>[compendium_intro]</color>", page);
        Assert.Contains("[" + CompendiumPage.QuickstepDescriptionKey + "]", page);
        // Each preset name appears exactly once. Every group heading is present, in the order of
        // the enum. The gold color opens once for each heading plus one more time. With quickstep
        // false the quickstep name is absent.
        Assert.All(PresetCatalog.Entries, e => Assert.Single(page.Split("[" + e.NameKey + "]").Skip(1)));
        var headings = Enum.GetValues<PresetGroup>().Select(g => page.IndexOf("<b>[" + CompendiumPage.GroupKey(g) + "]</b>")).ToList();
        Assert.DoesNotContain(-1, headings);
        Assert.Equal(headings.OrderBy(i => i), headings);
        Assert.Equal(1 + headings.Count, page.Split("<color=#FFD27A>").Length - 1);
        Assert.DoesNotContain(CompendiumPage.QuickstepNameKey, CompendiumPage.Text(key => key, quickstep: false));
    }

    private static WeaponFacts Weapon(WeaponSkill skill, WeaponItemType type, Action<WeaponFacts> more = null)
    {
        // Every weapon starts with a primary attack that has a projectile, and more changes the
        // facts before they are returned.
        var weapon = new WeaponFacts { PrefabName = "Weapon", Skill = skill, ItemType = type, HasPrimary = true, PrimaryHasProjectile = true };
        more?.Invoke(weapon);
        return weapon;
    }

    /// <summary>
    /// Bomb has no skill and a projectile attack kind, which is what the bomb rows build on.
    /// </summary>
    private static readonly WeaponFacts Bomb = Weapon(WeaponSkill.None, WeaponItemType.OneHandedWeapon, w => w.PrimaryAttackKind = AttackKind.Projectile);

    /// <summary>
    /// Blood magic picks summonEmpower when the primary spawns a summon and shieldConvert when it
    /// has no projectile. Elemental magic picks barrage one-handed, then sentinel with AoE, burst
    /// with reload, or spiral otherwise. A bomb picks overchargedBomb only when BombHasArea is set.
    /// A spear with a projectile attack kind picks stickyDetonator, while a plain spear picks
    /// spearRain, so the attack kind wins over the skill.
    /// </summary>
    public static TheoryData<WeaponFacts, string> Families => new()
    {
        { Weapon(WeaponSkill.BloodMagic, WeaponItemType.TwoHandedWeapon, w => w.PrimarySpawnsSummon = true), "summonEmpower" },
        { Weapon(WeaponSkill.BloodMagic, WeaponItemType.TwoHandedWeapon, w => w.PrimaryHasProjectile = false), "shieldConvert" },
        { Weapon(WeaponSkill.ElementalMagic, WeaponItemType.OneHandedWeapon), "barrage" },
        { Weapon(WeaponSkill.ElementalMagic, WeaponItemType.TwoHandedWeapon, w => w.PrimaryProjectileHasAoe = true), "sentinel" },
        { Weapon(WeaponSkill.ElementalMagic, WeaponItemType.TwoHandedWeapon), "spiral" },
        { Weapon(WeaponSkill.ElementalMagic, WeaponItemType.TwoHandedWeapon, w => w.PrimaryRequiresReload = true), "burst" },
        { Weapon(WeaponSkill.Bows, WeaponItemType.TwoHandedWeapon), "barrage" },
        { Weapon(WeaponSkill.Crossbows, WeaponItemType.TwoHandedWeapon), "burst" },
        { Bomb, "stickyDetonator" },
        { Bomb.With(w => w.BombHasArea = true), "overchargedBomb" },
        { Weapon(WeaponSkill.Spears, WeaponItemType.OneHandedWeapon, w => w.PrimaryAttackKind = AttackKind.Projectile), "stickyDetonator" },
        { Weapon(WeaponSkill.Knives, WeaponItemType.OneHandedWeapon), "sneakAmbush" },
        { Weapon(WeaponSkill.Swords, WeaponItemType.OneHandedWeapon), "riftTrail" },
        { Weapon(WeaponSkill.Swords, WeaponItemType.TwoHandedWeapon), "cleavingThrust" },
        { Weapon(WeaponSkill.Clubs, WeaponItemType.OneHandedWeapon), "launchSlam" },
        { Weapon(WeaponSkill.Clubs, WeaponItemType.TwoHandedWeapon), "aftershock" },
        { Weapon(WeaponSkill.Axes, WeaponItemType.OneHandedWeapon), "boomerang" },
        { Weapon(WeaponSkill.Axes, WeaponItemType.TwoHandedWeapon), "impactBurst" },
        { Weapon(WeaponSkill.Polearms, WeaponItemType.TwoHandedWeapon), "spinningSweep" },
        { Weapon(WeaponSkill.Spears, WeaponItemType.OneHandedWeapon), "spearRain" },
        { Weapon(WeaponSkill.Unarmed, WeaponItemType.TwoHandedWeapon), "knockbackChain" },
        { Weapon(WeaponSkill.Pickaxes, WeaponItemType.TwoHandedWeapon), "fractureLine" },
        { Weapon(WeaponSkill.Farming, WeaponItemType.OneHandedWeapon), "harvestSweep" },
    };

    [Theory, MemberData(nameof(Families))]
    public void Every_family_gets_its_preset_by_default(WeaponFacts weapon, string key)
    {
        // Default choices, no rows, the fourth flag false and the fifth true give an automatic
        // EdgePreset whose key exists in the catalog.
        var resolution = PresetSelection.Resolve(weapon, RangedChoices.Defaults, null, false, true);
        Assert.Equal(ResolutionKind.EdgePreset, resolution.Kind);
        Assert.Equal(key, resolution.PresetKey);
        Assert.Equal(ResolutionReason.Automatic, resolution.Reason);
        Assert.True(PresetCatalog.TryGet(key, out _));
    }

    /// <summary>
    /// Empty facts, a sword that is a Shield item, and blood magic with a projectile but no summon
    /// all fall outside every family.
    /// </summary>
    public static TheoryData<WeaponFacts> NoFamily => new()
    {
        new WeaponFacts(),
        Weapon(WeaponSkill.Swords, WeaponItemType.Shield),
        Weapon(WeaponSkill.BloodMagic, WeaponItemType.TwoHandedWeapon),
    };

    [Theory, MemberData(nameof(NoFamily))]
    public void A_weapon_of_no_family_keeps_its_own_secondary(WeaponFacts weapon) =>
        Assert.Equal(ResolutionReason.NoFamily, PresetSelection.Resolve(weapon, RangedChoices.Defaults, null, false, true).Reason);

    [Fact]
    public void Prefab_rows_name_a_preset_in_any_case_or_none()
    {
        var sword = Weapon(WeaponSkill.Swords, WeaponItemType.OneHandedWeapon);
        var warnings = new List<string>();
        // The prefab name matches regardless of case. The disabled "Spiral" row is skipped, and "
        // BARRAGE " is trimmed and lower-cased to "barrage". The enabled "none" row makes two
        // enabled entries, which gives one warning and uses the first.
        var rows = new[] { new PrefabEntry("WEAPON", "Spiral", false), new PrefabEntry("weapon", " BARRAGE ", true), new PrefabEntry("Weapon", "none", true) };

        // A prefab row wins here even with the fourth flag true, which on its own gives
        // ForeignSecondary.
        var resolution = PresetSelection.Resolve(sword, RangedChoices.Defaults, rows, true, true, warnings);
        Assert.Equal("barrage", resolution.PresetKey);
        Assert.Equal(ResolutionReason.PrefabEntry, resolution.Reason);
        Assert.Equal("Weapon: 2 enabled entries; the first is used.", Assert.Single(warnings));

        // With only the "none" row left, the weapon keeps its own secondary with an empty key and
        // reason PrefabNone.
        var none = PresetSelection.Resolve(sword, RangedChoices.Defaults, rows.Skip(2), false, true);
        Assert.Equal(ResolutionKind.KeepOwn, none.Kind);
        Assert.Equal(ResolutionReason.PrefabNone, none.Reason);
        Assert.Equal("", none.PresetKey);
    }

    [Fact]
    public void A_summon_quality_row_is_warned_and_the_automatic_preset_used()
    {
        var warnings = new List<string>();
        // "levelByQuality" is a summon-quality value, not a preset, so it is warned about and the
        // automatic sneakAmbush is used.
        var resolution = PresetSelection.Resolve(Weapon(WeaponSkill.Knives, WeaponItemType.OneHandedWeapon), RangedChoices.Defaults,
            new[] { new PrefabEntry("Weapon", "levelByQuality", true) }, false, true, warnings);

        Assert.Equal("sneakAmbush", resolution.PresetKey);
        Assert.Contains("\"levelByQuality\" is not a secondary attack preset", Assert.Single(warnings));
    }

    [Fact]
    public void A_foreign_secondary_a_module_off_and_choices_set_Off_keep_the_own_secondary()
    {
        var bow = Weapon(WeaponSkill.Bows, WeaponItemType.TwoHandedWeapon);
        var rows = new[] { new PrefabEntry("Weapon", "riftTrail", true) };

        // The fourth flag with no rows gives ForeignSecondary. The fifth flag false wins even over
        // a riftTrail row and gives ModuleOff. Setting bow or bomb to Off gives GroupOff. An
        // explicit StickyDetonator choice overrides the overchargedBomb that BombHasArea would
        // pick. A null weapon throws ArgumentNullException.
        Assert.Equal(ResolutionReason.ForeignSecondary, PresetSelection.Resolve(bow, RangedChoices.Defaults, null, true, true).Reason);
        Assert.Equal(ResolutionReason.ModuleOff, PresetSelection.Resolve(bow, RangedChoices.Defaults, rows, false, false).Reason);
        Assert.Equal(ResolutionReason.GroupOff, PresetSelection.Resolve(bow, RangedChoices.Defaults.With(bow: RangedPreset.Off), null, false, true).Reason);
        var bombOff = RangedChoices.Defaults.With(bomb: BombPreset.Off);
        Assert.Equal(ResolutionReason.GroupOff, PresetSelection.Resolve(Bomb.With(w => w.BombHasArea = true), bombOff, null, false, true).Reason);
        Assert.Equal("stickyDetonator", PresetSelection.Resolve(Bomb.With(w => w.BombHasArea = true),
            bombOff.With(bomb: BombPreset.StickyDetonator), null, false, true).PresetKey);
        Assert.Throws<ArgumentNullException>(() => PresetSelection.Resolve(null, RangedChoices.Defaults, null, false, true));
    }

    [Fact]
    public void The_catalog_finds_keys_in_any_case_and_keeps_groups_together()
    {
        // TryGet ignores case and returns the stored key, and "none" is not an entry. Keys are
        // unique, every group is used, and entries are sorted by group so each group stays
        // together. Off and Auto map to an empty key.
        Assert.True(PresetCatalog.TryGet("RiftTrail", out var info));
        Assert.Equal("riftTrail", info.Key);
        Assert.Equal(PresetGroup.Melee, info.Group);
        Assert.False(PresetCatalog.TryGet("none", out _));
        Assert.Equal(PresetCatalog.Entries.Count, PresetCatalog.Entries.Select(e => e.Key).Distinct().Count());
        Assert.Equal(Enum.GetValues<PresetGroup>(), PresetCatalog.Entries.Select(e => e.Group).Distinct());
        Assert.Equal(PresetCatalog.Entries.Select(e => e.Group).OrderBy(g => g), PresetCatalog.Entries.Select(e => e.Group));
        Assert.Equal("", PresetCatalog.Key(RangedPreset.Off));
        Assert.Equal("", PresetCatalog.Key(BombPreset.Auto));
    }

    [Theory]
    [InlineData(SecondaryAttackYamlDomainId.Ranged, SecondaryAttackYamlDomainRegistry.RangedYamlFileName)]
    [InlineData(SecondaryAttackYamlDomainId.Melee, SecondaryAttackYamlDomainRegistry.MeleeYamlFileName)]
    [InlineData(SecondaryAttackYamlDomainId.BloodMagic, SecondaryAttackYamlDomainRegistry.BloodMagicYamlFileName)]
    internal void Each_adopted_domain_reads_its_registered_file(SecondaryAttackYamlDomainId id, string file)
    {
        // Enum.Parse ties each domain id to the RuleFamily of the same name, so the two enums must
        // keep matching names. A domain missing from the texts reads as "".
        Assert.Equal(file, SecondaryAttackYamlDomainRegistry.Get(id).FileName);
        Assert.Equal(file, EdgeDataFiles.BaseName((RuleFamily)Enum.Parse(typeof(RuleFamily), id.ToString())));
        Assert.Equal("", new SecondaryAttackYamlTexts(new Dictionary<SecondaryAttackYamlDomainId, string>()).Get(id));
    }

    /// <summary>
    /// Normalize trims and lower-cases. Only vertical, horizontal and none are kept; any other
    /// value, or null, becomes "".
    /// </summary>
    [Theory]
    [InlineData(" Vertical ", "vertical")]
    [InlineData("HORIZONTAL", "horizontal")]
    [InlineData("none", "none")]
    [InlineData("diagonal", "")]
    [InlineData(null, "")]
    public void Spin_axes_normalize_to_the_saved_vocabulary(string raw, string expected) =>
        Assert.Equal(expected, ProjectileSpinAxis.Normalize(raw));
}
