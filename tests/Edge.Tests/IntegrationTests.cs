/*
 * Checks the integration tables. Hook rows print as the type and member with a signature or field
 * type, SourceSwitches reads other tools' config switches, ModuleStepAside decides which Edge
 * modules yield to installed sources, and EdgeTextKeys must hold every localization key exactly
 * once.
 */
using System;
using System.Linq;
using ZalraRia.Edge.Integration;
using ZalraRia.Edge.Localization;
using ZalraRia.Edge.Secondaries;

namespace ZalraRia.Edge.Tests;

public class IntegrationTests
{
    [Fact]
    public void Hook_rows_print_their_member_and_name_no_member_twice()
    {
        var rows = HookTargets.All.Select(h => h.ToString()).ToList();

        // Methods print their parameter type names, a nested type is written with "/", and a field
        // ends with " : " and its type.
        Assert.Contains("Attack.DoMeleeAttack()", rows);
        Assert.Contains("Attack.m_attackHeight : Single", rows);
        Assert.Contains("ItemDrop.DropItem(ItemDrop/ItemData,Int32,Vector3,Quaternion)", rows);
        Assert.Equal(rows.Count, rows.Distinct().Count());
    }

    [Fact]
    public void Modules_step_aside_for_installed_sources_by_their_switches()
    {
        // "off" reads as false regardless of case. Auto Equip Last Shield under "2 - Other" is
        // ignored, so SaLastShield stays true, while the same key under "1 - General" is honored.
        // Mode = Off makes KwasActive false.
        var switches = SourceSwitches.Read("[1 - General]\nQuickstep Enabled = off\n[2 - Other]\nAuto Equip Last Shield = Off\n", "[General]\nMode = Off\n");
        Assert.False(switches.SaQuickstep);
        Assert.True(switches.SaLastShield);
        Assert.False(switches.KwasActive);
        Assert.False(SourceSwitches.Read("[1 - General]\nAuto Equip Last Shield = false\n", null).SaLastShield);

        // Guids match regardless of case, and null entries in the list are tolerated.
        var decision = ModuleStepAside.Decide(new[]
        {
            ModuleStepAside.SecondaryAttacks.Guid, ModuleStepAside.SlopeCombatFix.Guid, ModuleStepAside.SlopeCombatAssistance.Guid,
            ModuleStepAside.KeepWeaponsAfterSwim.Guid, ModuleStepAside.Quickstep.Guid.ToUpperInvariant(), null,
        }, switches);

        // Notices come in the order Secondaries, Slope, LastShield. Both slope sources merge into
        // one notice whose names are joined by "and". Quickstep does not step aside even though
        // its guid is listed, because SaQuickstep is false, and with KwasActive false Equipment
        // has no sources.
        Assert.Equal(new[] { EdgeModule.Secondaries, EdgeModule.Slope, EdgeModule.LastShield }, decision.Notices.Select(n => n.Module));
        Assert.Equal("Slope Combat Assistance and Slope Combat Fix", decision.Notices[1].SourceNames);
        Assert.Equal("step_aside_lastshield", decision.Notices[2].Key);
        Assert.False(decision.SteppedAside(EdgeModule.Quickstep));
        Assert.Empty(decision.SourcesOf(EdgeModule.Equipment));
    }

    [Fact]
    public void Unknown_switches_step_aside_and_nothing_installed_steps_nothing_aside()
    {
        // Null switches count as unknown, so every module that depends on a switch steps aside. An
        // empty list steps nothing aside, so Any is false.
        var unsure = ModuleStepAside.Decide(new[] { ModuleStepAside.SecondaryAttacks.Guid }, null);
        Assert.True(unsure.SteppedAside(EdgeModule.Quickstep));
        Assert.True(unsure.SteppedAside(EdgeModule.LastShield));
        Assert.False(ModuleStepAside.Decide(Array.Empty<string>(), SourceSwitches.Unknown).Any);
    }

    [Fact]
    public void Text_keys_hold_every_fixed_module_preset_and_compendium_key_once()
    {
        // All must equal the fixed keys, plus one step-aside key per module, a name and a
        // description key per preset, and the compendium keys, with no repeats. The Archery notice
        // key takes one argument.
        var keys = EdgeTextKeys.All.Select(k => k.Key).ToList();
        var expected = EdgeTextKeys.Fixed.Select(k => k.Key)
            .Concat(Enum.GetValues<EdgeModule>().Select(StepAsideNotice.KeyOf))
            .Concat(PresetCatalog.Entries.SelectMany(p => new[] { p.NameKey, p.DescriptionKey }))
            .Concat(CompendiumPage.Keys);

        Assert.Equal(keys.Count, keys.Distinct().Count());
        Assert.Equal(expected.OrderBy(k => k), keys.OrderBy(k => k));
        Assert.Contains("preset_riftTrail_description", keys);
        Assert.Equal(1, EdgeTextKeys.All.Single(k => k.Key == StepAsideNotice.KeyOf(EdgeModule.Archery)).Arguments);
    }
}
