/*
 * Checks the importers that turn other tools' config text into Edge values. SourceImport.Plan
 * parses INI-style text for an ImportSource into Values and Notes, and Report renders both as
 * lines. YamlImport.Plan maps rule file paths to copies under Edge names. The tests trace
 * duplicate keys, unknown keys, unreadable and out-of-range values, a cheat gated by authority,
 * and values derived from others, such as the slope mode.
 */
using System.Linq;
using ZalraRia.Edge.Config;
using ZalraRia.Edge.Conversion;

namespace ZalraRia.Edge.Tests;

public class ConversionTests
{
    /// <summary>
    /// The sample holds a comment line, sections, a duplicate key whose first value is Off, an
    /// unknown key, an unreadable number, an out-of-range multiplier, a spaced enum name and a
    /// lower-case enum value.
    /// </summary>
    private const string SecondaryAttacks = """
        # a comment
        [1 - General]
        Quickstep Enabled = Off
        Lock Configuration = true
        Admin No Preset Cooldowns = On
        Mystery Key = 3
        Quickstep Enabled = On
        [2 - Blood Magic]
        Blood Magic Summon Lifetime Seconds = lots
        Blood Magic Summon Lifetime Multiplier At Skill 100 = 25
        Magic Summon Quality Preset = Count By Quality
        [3 - Ranged]
        Reload Staff Preset = meteor
        """;

    [Fact]
    public void A_SecondaryAttacks_config_becomes_Edge_settings_and_notes()
    {
        var plan = SourceImport.Plan(ImportSource.SecondaryAttacksConfig, SecondaryAttacks, SessionFacts.SinglePlayer.IsAuthority);

        // Report lists the source first, then every Set line in input order, then the notes in
        // input order. "Off" becomes false. The duplicate keeps its first value and notes the
        // later "On" as merged. "lots" falls back to 1200, and 25 is clamped to 10. "Count By
        // Quality" and "meteor" match CountByQuality and Meteor.
        Assert.Equal(string.Join("\n",
            "Source: SecondaryAttacksConfig",
            "Set 1 - General.Quickstep Enabled = false (from 1 - General.Quickstep Enabled)",
            "Set 7 - Cheats.No Secondary Cooldowns = true (from 1 - General.Admin No Preset Cooldowns)",
            "Set 3 - Blood Magic.Summon Lifetime Seconds = 1200 (from 2 - Blood Magic.Blood Magic Summon Lifetime Seconds)",
            "Set 3 - Blood Magic.Lifetime Multiplier At Skill 100 = 10 (from 2 - Blood Magic.Blood Magic Summon Lifetime Multiplier At Skill 100)",
            "Set 3 - Blood Magic.Summon Quality Preset = CountByQuality (from 2 - Blood Magic.Magic Summon Quality Preset)",
            "Set 2 - Ranged.Lightning Staff Preset = Meteor (from 3 - Ranged.Reload Staff Preset)",
            "Skipped 1 - General.Lock Configuration: dropped: Crucible always binds clients to the server's values",
            "Unknown 1 - General.Mystery Key: not an Edge setting",
            "Skipped 1 - General.Quickstep Enabled: merged into 1 - General.Quickstep Enabled (first value kept)",
            "Fallback 2 - Blood Magic.Blood Magic Summon Lifetime Seconds: unreadable \"lots\"; Edge default 1200",
            "Clamped 2 - Blood Magic.Blood Magic Summon Lifetime Multiplier At Skill 100: 25 changed to 10"),
            plan.Report());
    }

    [Fact]
    public void The_cheat_is_imported_only_with_authority()
    {
        // Without authority the cheat key gives no value, only a Skipped note, while the other
        // keys still import.
        var plan = SourceImport.Plan(ImportSource.SecondaryAttacksConfig, SecondaryAttacks, authority: false);

        Assert.DoesNotContain(plan.Values, v => v.SettingId == EdgeSettings.Cheats.NoSecondaryCooldowns.Id);
        Assert.Contains(plan.Notes, n => n.Kind == ImportNoteKind.Skipped && n.Source == "1 - General.Admin No Preset Cooldowns");
    }

    [Fact]
    public void Slope_values_also_select_Fixed_mode_and_no_values_leave_the_mode_alone()
    {
        // CRLF line ends are accepted. Height and Offset are read in order, and reading them adds
        // a third value that sets Mode to Fixed.
        var plan = SourceImport.Plan(ImportSource.SlopeCombatAssistanceConfig, "[General]\r\nHeight = 2.5\r\nOffset = 0.4\r\n", true);

        Assert.Equal(new object[] { 2.5f, 0.4f, SlopeMode.Fixed }, plan.Values.Select(v => v.Value));
        Assert.Equal(EdgeSettings.Slope.Mode.Id, plan.Values[2].SettingId);
        // Null text gives no values at all, so the current slope mode is left unchanged.
        Assert.Empty(SourceImport.Plan(ImportSource.SlopeCombatAssistanceConfig, null, true).Values);
    }

    [Fact]
    public void A_KeepWeaponsAfterSwim_mode_is_read_by_its_spaced_name()
    {
        // "Keep In Hand" matches SwimMode.KeepInHand by its spaced name, and "1" is read as 1f. No
        // notes are produced, because no key is unknown or gated.
        var plan = SourceImport.Plan(ImportSource.KeepWeaponsAfterSwimConfig, "[General]\nMode = Keep In Hand\nRestoreDelay = 1\n", false);

        Assert.Equal(SwimMode.KeepInHand, plan.Values[0].Value);
        Assert.Equal(1f, plan.Values[1].Value);
        Assert.Empty(plan.Notes);
    }

    /// <summary>
    /// Each source maps to one fixed config file name.
    /// </summary>
    [Theory]
    [InlineData(ImportSource.SecondaryAttacksConfig, "modmaker1.SecondaryAttacks.cfg")]
    [InlineData(ImportSource.SlopeCombatAssistanceConfig, "modmaker2.mods.slopecombatassistance.cfg")]
    [InlineData(ImportSource.KeepWeaponsAfterSwimConfig, "modmaker3.valheim.keepweaponsafterswim.cfg")]
    public void Each_source_has_its_file_name(ImportSource source, string file) =>
        Assert.Equal(file, SourceImport.FileName(source));

    [Fact]
    public void Yaml_rule_files_are_copied_under_Edge_names_and_others_are_noted()
    {
        // Only .yml files named after the SecondaryAttacks prefix with a known family are copied.
        // The prefix becomes "Edge." and the name part is capitalized, so "rangedExtra" becomes
        // "RangedExtra" in the Ranged family. From keeps the full path, while To is a bare name. A
        // whitespace-only path gives neither a copy nor a note.
        var plan = YamlImport.Plan(new[]
        {
            "config/SecondaryAttacks.Melee.yml", "SecondaryAttacks.rangedExtra.yml",
            "SecondaryAttacks.AnimationReferences.txt", "notes.yml", " ",
        });

        Assert.Equal(new[] { "Edge.Melee.yml", "Edge.RangedExtra.yml" }, plan.Copies.Select(c => c.To));
        Assert.Equal(new[] { RuleFamily.Melee, RuleFamily.Ranged }, plan.Copies.Select(c => c.Family));
        Assert.Equal("config/SecondaryAttacks.Melee.yml", plan.Copies[0].From);
        Assert.Equal(new[]
        {
            "Skipped SecondaryAttacks.AnimationReferences.txt: Edge writes its own Edge.AnimationReferences.txt",
            "Skipped notes.yml: not a SecondaryAttacks rule file",
        }, plan.Notes.Select(n => n.ToString()));
    }
}
