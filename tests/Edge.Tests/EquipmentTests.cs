/*
 * Exercises how LastShield handles and matches shield ids, and the SwimReequip state machine. The
 * LastShield tests show 32-character hex ids normalized to lower case, selection strings that
 * round-trip, fresh ids drawn until one is free, and the candidate search with its duplicate rule.
 * The SwimReequip tests feed Update a timeline of times and swim and hidden flags and look for a
 * single Restore.
 */
using System;
using System.Collections.Generic;
using ZalraRia.Edge.Config;
using ZalraRia.Edge.Equipment;

namespace ZalraRia.Edge.Tests;

public class EquipmentTests
{
    /// <summary>
    /// Id mixes upper and lower case, so normalization and case-blind comparison are both
    /// exercised.
    /// </summary>
    private const string Id = "0123456789abcdef0123456789ABCDEF";
    private const string Other = "ffffffffffffffffffffffffffffffff";

    [Fact]
    public void Shield_identities_normalize_and_selections_round_trip()
    {
        Assert.True(LastShield.TryNormalizeId(Id, out string id));
        Assert.Equal(Id.ToLowerInvariant(), id);
        // Braces around the id are rejected, and the out value is then empty, not null.
        Assert.False(LastShield.TryNormalizeId("{" + Id + "}", out string bad));
        Assert.Equal("", bad);
        // Selection wraps an id so that TryParseSelection can recover it, and a bare id is not
        // accepted as a selection.
        Assert.True(LastShield.TryParseSelection(LastShield.Selection(id), out string back));
        Assert.Equal(id, back);
        Assert.False(LastShield.TryParseSelection(id, out _));
    }

    [Fact]
    public void IdToRemember_keeps_a_free_id_and_replaces_a_clashing_one()
    {
        // An id not in the used list is kept, lower-cased, and the generator is never called,
        // since calling it would throw.
        Assert.Equal(Id.ToLowerInvariant(), LastShield.IdToRemember(Id, new[] { Other, "junk" }, () => throw new InvalidOperationException()));
        // The used list holds Id in upper case, so the clash is found regardless of case. The
        // generator's "junk" (invalid) and Id (clashing) are passed over, and Other is the first
        // acceptable id.
        var fresh = new Queue<string>(new[] { "junk", Id, Other });
        Assert.Equal(Other, LastShield.IdToRemember(Id, new[] { Id.ToUpperInvariant() }, fresh.Dequeue));
        // When the generator keeps returning the clashing id, IdToRemember ends with
        // InvalidOperationException instead of looping.
        Assert.Throws<InvalidOperationException>(() => LastShield.IdToRemember(Id, new[] { Id }, () => Id));
    }

    [Fact]
    public void Find_skips_offhand_crossbows_and_refuses_a_duplicate()
    {
        // Index 0 has its second flag set and index 1 its first flag clear, and both are passed
        // over. Index 2 holds another id, so the upper-case match at index 3 wins.
        var candidates = new List<ShieldCandidate>
        {
            new(true, true, Id), new(false, false, Id), new(true, false, Other), new(true, false, Id.ToUpperInvariant()),
        };
        Assert.Equal(new ShieldMatch(3, false), LastShield.Find(Id, candidates));
        candidates.Add(new ShieldCandidate(true, false, Id));
        // A second matching candidate makes the match ambiguous: the result is index -1 with the
        // duplicate flag set.
        Assert.Equal(new ShieldMatch(-1, true), LastShield.Find(Id, candidates));
        // An id that does not normalize matches nothing and is not reported as a duplicate.
        Assert.Equal(new ShieldMatch(-1, false), LastShield.Find("junk", candidates));
    }

    [Fact]
    public void Only_a_one_handed_weapon_remembers_and_brings_back_the_shield()
    {
        // Remembering needs a one-handed weapon and a false second flag. Equipping is refused for
        // any other kind and whenever the fourth flag is true.
        Assert.True(LastShield.ShouldRemember(EquippedKind.OneHandedWeapon, false));
        Assert.False(LastShield.ShouldRemember(EquippedKind.OneHandedWeapon, true));
        Assert.True(LastShield.ShouldEquip(EquippedKind.OneHandedWeapon, true, true, false));
        Assert.False(LastShield.ShouldEquip(EquippedKind.Other, true, true, false));
        Assert.False(LastShield.ShouldEquip(EquippedKind.OneHandedWeapon, true, true, true));
    }

    [Fact]
    public void AutoRestore_brings_weapons_back_once_after_the_delay_on_land()
    {
        // The default mode restores, with a 0.5 delay. Landing at 11 is cancelled by swimming
        // again at 11.2. Landing at 12 gives nothing at 12.4, since only 0.4 has passed, then
        // Restore at 12.5, and nothing more at 13.
        var swim = new SwimReequip(EdgeSettings.Equipment.SwimMode.Default, 0.5f);

        Assert.True(swim.AllowHide(swimming: true, handsHaveItems: true));
        Assert.Equal(SwimAction.None, swim.Update(10, swimming: true, handsHidden: true));
        Assert.Equal(SwimAction.None, swim.Update(11, false, true));
        Assert.Equal(SwimAction.None, swim.Update(11.2, true, true));
        Assert.Equal(SwimAction.None, swim.Update(12, false, true));
        Assert.Equal(SwimAction.None, swim.Update(12.4, false, true));
        Assert.Equal(SwimAction.Restore, swim.Update(12.5, false, true));
        Assert.Equal(SwimAction.None, swim.Update(13, false, true));
    }

    [Fact]
    public void Weapons_shown_by_something_else_are_not_restored()
    {
        var swim = new SwimReequip(SwimMode.AutoRestore, 0f);
        swim.AllowHide(true, true);

        // Hands that are visible on land drop the pending restore, so hiding them again later
        // restores nothing.
        Assert.Equal(SwimAction.None, swim.Update(1, false, handsHidden: false));
        Assert.Equal(SwimAction.None, swim.Update(2, false, true));
    }

    [Fact]
    public void KeepInHand_refuses_the_hide_in_water_and_Off_never_restores()
    {
        // KeepInHand refuses to hide only while swimming. Off allows the hide but never restores.
        var keep = new SwimReequip(SwimMode.KeepInHand, 0f);
        Assert.False(keep.AllowHide(swimming: true, handsHaveItems: true));
        Assert.True(keep.AllowHide(swimming: false, handsHaveItems: true));

        var off = new SwimReequip(SwimMode.Off, 0f);
        Assert.True(off.AllowHide(true, true));
        Assert.Equal(SwimAction.None, off.Update(5, false, true));

        var switched = new SwimReequip(SwimMode.AutoRestore, 0f);
        switched.AllowHide(true, true);
        // Switching to Off and back clears the hide that was recorded earlier, so no Restore
        // follows.
        switched.Configure(SwimMode.Off, 0f);
        switched.Configure(SwimMode.AutoRestore, 0f);
        Assert.Equal(SwimAction.None, switched.Update(5, false, true));
    }
}
