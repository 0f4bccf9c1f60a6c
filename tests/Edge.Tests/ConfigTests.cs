/*
 * Pins down the settings model through its static API. Reflection collects every EdgeSetting field
 * declared in the nested types of EdgeSettings and matches it against EdgeSettings.All, theory
 * rows trace NormalizeBoxed on bad input, and factory calls show which declarations EdgeSetting
 * refuses with ArgumentException. Further tests cover how EdgeCheats gates values by the lock and
 * enable flags, how EdgeDataFiles classifies rule file paths and orders their layers, and when
 * SessionFacts holds authority. Each test reads only static data, so the tests may run in any
 * order.
 */
using System;
using System.Linq;
using System.Reflection;
using ZalraRia.Edge.Config;

namespace ZalraRia.Edge.Tests;

public class ConfigTests
{
    [Fact]
    public void All_holds_every_declared_setting_once_with_cheats_visible_and_safe()
    {
        // Only public static fields of nested types whose field type is EdgeSetting or derives
        // from it are collected, and GetValue(null) works because they are static. A setting
        // declared outside a nested type would not be in this list.
        var declared = typeof(EdgeSettings).GetNestedTypes()
            .SelectMany(t => t.GetFields(BindingFlags.Public | BindingFlags.Static))
            .Where(f => typeof(EdgeSetting).IsAssignableFrom(f.FieldType))
            .Select(f => (EdgeSetting)f.GetValue(null)).ToList();

        // Equal counts and equal sets together mean All holds each declared setting exactly once,
        // because a duplicate in All would make its count larger than its set.
        Assert.Equal(declared.Count, EdgeSettings.All.Count);
        Assert.Equal(declared.ToHashSet(), EdgeSettings.All.ToHashSet());
        // Ids must be unique as well, not just the instances.
        Assert.Equal(EdgeSettings.All.Count, EdgeSettings.All.Select(s => s.Id).Distinct().Count());
        // Every cheat must stay visible and carry a SafeValue equal to its default, and at least
        // one cheat must exist so the checks below are not empty.
        var cheats = EdgeSettings.All.Where(s => s.Scope == SettingScope.Cheat).ToList();
        Assert.NotEmpty(cheats);
        Assert.All(cheats, c =>
        {
            Assert.False(c.Hidden);
            Assert.NotNull(c.SafeValue);
            Assert.Equal(c.SafeValue, c.DefaultValue);
        });
    }

    /// <summary>
    /// Each row gives a setting, a boxed raw input and the expected result. ArrowRecoveryChance
    /// clamps 150 to 100 and -5 to 0. BowZoomFactor clamps 9f to 3f, but NaN, negative infinity and
    /// a boxed int 2 all fall back to 1.5f rather than being clamped. An undefined SlopeMode 42
    /// becomes Fixed. A string keeps its spaces, and a non-string becomes empty.
    /// </summary>
    public static TheoryData<EdgeSetting, object, object> Normalized => new()
    {
        { EdgeSettings.Ranged.ArrowRecoveryChance, 150, 100 },
        { EdgeSettings.Ranged.ArrowRecoveryChance, -5, 0 },
        { EdgeSettings.Interface.BowZoomFactor, 9f, 3f },
        { EdgeSettings.Interface.BowZoomFactor, float.NaN, 1.5f },
        { EdgeSettings.Interface.BowZoomFactor, float.NegativeInfinity, 1.5f },
        { EdgeSettings.Interface.BowZoomFactor, 2, 1.5f },
        { EdgeSettings.Slope.Mode, SlopeMode.Adaptive, SlopeMode.Adaptive },
        { EdgeSettings.Slope.Mode, (SlopeMode)42, SlopeMode.Fixed },
        { EdgeSettings.Data.MeleeRules, " kept as typed ", " kept as typed " },
        { EdgeSettings.Data.MeleeRules, 5, "" },
    };

    /// <summary>
    /// NormalizeBoxed takes object, so a value of the wrong runtime type reaches it and has to be
    /// mapped, not cast.
    /// </summary>
    [Theory, MemberData(nameof(Normalized))]
    public void A_value_out_of_range_unknown_or_of_another_type_is_normalized(EdgeSetting setting, object value, object expected) =>
        Assert.Equal(expected, setting.NormalizeBoxed(value));

    [Fact]
    public void Declarations_that_break_the_rules_are_refused()
    {
        // A cheat may not be hidden, and its safe value must equal its default: default true with
        // safe false is refused.
        Assert.Throws<ArgumentException>(() => EdgeSetting.Toggle("S", "K", false, SettingScope.Cheat, "d", safe: false, hidden: true));
        Assert.Throws<ArgumentException>(() => EdgeSetting.Toggle("S", "K", true, SettingScope.Cheat, "d", safe: false));
        // A cheat declared without any safe value is refused too.
        Assert.Throws<ArgumentException>(() => EdgeSetting.Toggle("S", "K", false, SettingScope.Cheat, "d"));
        // A Local setting that is given a safe value is refused.
        Assert.Throws<ArgumentException>(() => EdgeSetting.Toggle("S", "K", true, SettingScope.Local, "d", safe: true));
        // A section with a leading space is refused, so names are not trimmed silently.
        Assert.Throws<ArgumentException>(() => EdgeSetting.Toggle(" S", "K", true, SettingScope.Local, "d"));
        // Integer refuses a default of 5 outside the range 0..3 and a range whose minimum of 3
        // exceeds its maximum of 0. Number refuses a NaN bound.
        Assert.Throws<ArgumentException>(() => EdgeSetting.Integer("S", "K", 5, 0, 3, SettingScope.Local, "d"));
        Assert.Throws<ArgumentException>(() => EdgeSetting.Integer("S", "K", 1, 3, 0, SettingScope.Local, "d"));
        Assert.Throws<ArgumentException>(() => EdgeSetting.Number("S", "K", 0f, float.NaN, 1f, SettingScope.Local, "d"));
    }

    [Fact]
    public void Cheats_apply_only_unlocked_and_refuse_other_settings()
    {
        var cheat = EdgeSettings.Cheats.NoSecondaryCooldowns;
        var cost = EdgeSettings.General.DodgeCancelExtraStaminaCost;

        // Locking wins over enabling, so the cheat applies only when it is unlocked and enabled.
        Assert.False(EdgeCheats.NoSecondaryCooldowns(locked: true, enabled: true));
        Assert.True(EdgeCheats.NoSecondaryCooldowns(locked: false, enabled: true));
        // When unlocked and enabled, Gated passes the value through, but 400f is clamped to 100f
        // within the cost setting's range. If either flag blocks the cheat, the cost's Default
        // comes back instead.
        Assert.Equal(40f, EdgeCheats.Gated(cheat, false, true, cost, 40f));
        Assert.Equal(100f, EdgeCheats.Gated(cheat, false, true, cost, 400f));
        Assert.Equal(cost.Default, EdgeCheats.Gated(cheat, true, true, cost, 40f));
        Assert.Equal(cost.Default, EdgeCheats.Gated(cheat, false, false, cost, 40f));
        // Effective throws for a setting that is not a cheat, and Gated throws when BowZoomFactor
        // is passed as the gated setting.
        Assert.Throws<ArgumentException>(() => EdgeCheats.Effective(EdgeSettings.General.Enabled, false, false));
        Assert.Throws<ArgumentException>(() => EdgeCheats.Gated(cheat, false, true, EdgeSettings.Interface.BowZoomFactor, 2f));
    }

    /// <summary>
    /// Classify ignores the directory and the letter case and allows an extra name part such as
    /// "Local". A .txt file, an unknown family and a null path all give null.
    /// </summary>
    [Theory]
    [InlineData("config/Edge.Ranged.yml", RuleFamily.Ranged)]
    [InlineData("EDGE.melee.Local.YML", RuleFamily.Melee)]
    [InlineData("Edge.BloodMagic.yml", RuleFamily.BloodMagic)]
    [InlineData("Edge.AnimationReferences.txt", null)]
    [InlineData("Edge.Other.yml", null)]
    [InlineData(null, null)]
    public void Classify_finds_the_family_of_a_rule_file(string path, RuleFamily? expected) =>
        Assert.Equal(expected, EdgeDataFiles.Classify(path));

    [Fact]
    public void Layers_put_the_base_name_first_then_ordinal_and_carriers_follow_the_family()
    {
        // The input mixes another family and an exact duplicate path, so filtering and
        // deduplication are both exercised.
        var layers = EdgeDataFiles.Layers(RuleFamily.Melee, new[]
        {
            "b/Edge.Melee.a.yml", "a/Edge.Ranged.yml", "x/Edge.Melee.B.yml", "c/Edge.Melee.yml", "b/Edge.Melee.a.yml",
        });

        // The bare base name comes first. The rest are in ordinal order, so "B" (0x42) sorts
        // before "a" (0x61), and the duplicate appears once.
        Assert.Equal(new[] { "c/Edge.Melee.yml", "x/Edge.Melee.B.yml", "b/Edge.Melee.a.yml" }, layers);
        // Carrier returns the very same Data setting instance that carries each family's rules.
        Assert.Same(EdgeSettings.Data.RangedRules, EdgeDataFiles.Carrier(RuleFamily.Ranged));
        Assert.Same(EdgeSettings.Data.MeleeRules, EdgeDataFiles.Carrier(RuleFamily.Melee));
        Assert.Same(EdgeSettings.Data.BloodMagicRules, EdgeDataFiles.Carrier(RuleFamily.BloodMagic));
    }

    [Fact]
    public void Single_player_holds_authority_and_a_remote_client_does_not()
    {
        // Here authority follows the session kind, not the boolean third argument: a dedicated
        // server is authority with false, and a remote client is not authority with true.
        Assert.True(SessionFacts.SinglePlayer.IsAuthority);
        Assert.True(SessionFacts.SinglePlayer.Admin);
        Assert.True(new SessionFacts(SessionKind.DedicatedServer, ServerKind.Edge, false).IsAuthority);
        Assert.False(new SessionFacts(SessionKind.RemoteClient, ServerKind.Edge, true).IsAuthority);
    }
}
