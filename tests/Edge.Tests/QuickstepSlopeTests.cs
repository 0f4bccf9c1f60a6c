/*
 * Drives QuickstepMachine through timed presses and ticks, checks QuickstepRules eligibility, and
 * checks SlopeAssist.Decide and SlopeRestore. The machine keeps its dash state between calls, so
 * each test builds a fresh one, and the order of the Press, Tick and Interrupt calls is the
 * scenario.
 */
using System;
using ZalraRia.Edge.Config;
using ZalraRia.Edge.Quickstep;
using ZalraRia.Edge.Secondaries;
using ZalraRia.Edge.Slope;

namespace ZalraRia.Edge.Tests;

public class QuickstepSlopeTests
{
    /// <summary>
    /// Ground is shared by all tests and only read. A body with no flags set counts as off the
    /// ground and is refused.
    /// </summary>
    private static readonly QuickstepBody Ground = new() { OnGround = true };

    [Fact]
    public void A_dash_starts_pays_ends_after_its_duration_and_cools_down()
    {
        var dash = new QuickstepMachine();

        // With 10f passed, StaminaUse reads 6f, and the refusal row with 5.9f stamina shows that 6
        // is the amount needed.
        Assert.Equal(QuickstepPress.Started, dash.Press(10, true, Ground, 10f, 50f, false));
        Assert.Equal(6f, dash.StaminaUse);
        // The dash is still active and invincible at 10.2 and over at 10.3, so it lasts between
        // 0.2 and 0.3. It is still cooling down at 10.79, and a press at 10.8 starts again.
        dash.Tick(10.2, 0.2f);
        Assert.True(dash.Active);
        Assert.True(dash.Invincible);
        dash.Tick(10.3, 0.1f);
        Assert.False(dash.Active);
        Assert.True(dash.CoolingDown(10.79));
        Assert.Equal(QuickstepPress.Ignored, dash.Press(10.79, true, Ground, 10f, 50f, false));
        Assert.Equal(QuickstepPress.Started, dash.Press(10.8, true, Ground, 10f, 50f, false));
    }

    [Fact]
    public void A_second_press_hands_off_to_the_roll_when_stamina_allows()
    {
        var dash = new QuickstepMachine();
        // The second press passes eligible false and a body in a dodge, which would refuse a first
        // press, yet here it is taken as a hand-off.
        dash.Press(0, true, Ground, 10f, 50f, false);
        var dodging = new QuickstepBody { OnGround = true, InDodge = true };

        // With 1f passed, 5f stamina is refused and the dash stays active. With 6f the dash hands
        // off to the roll, ends, and starts its cooldown.
        Assert.Equal(QuickstepPress.NoStamina, dash.Press(0.1, false, dodging, 1f, 5f, false));
        Assert.True(dash.Active);
        Assert.Equal(QuickstepPress.HandedOffToRoll, dash.Press(0.1, false, dodging, 1f, 6f, false));
        Assert.False(dash.Active);
        Assert.True(dash.CoolingDown(0.5));
    }

    [Fact]
    public void An_interrupt_ends_the_dash_without_a_cooldown()
    {
        var dash = new QuickstepMachine();
        dash.Press(0, true, Ground, 10f, 50f, false);
        // Interrupt ends the dash without starting a cooldown.
        dash.Interrupt();

        Assert.False(dash.Active);
        Assert.False(dash.CoolingDown(0.1));
    }

    /// <summary>
    /// Being ineligible, in a dodge, staggering or off the ground gives Ignored. Only too little
    /// stamina, 5.9f against the 6 needed, gives NoStamina.
    /// </summary>
    public static TheoryData<bool, QuickstepBody, float, QuickstepPress> Refusals => new()
    {
        { false, Ground, 50f, QuickstepPress.Ignored },
        { true, new QuickstepBody { OnGround = true, InDodge = true }, 50f, QuickstepPress.Ignored },
        { true, new QuickstepBody { OnGround = true, Staggering = true }, 50f, QuickstepPress.Ignored },
        { true, new QuickstepBody(), 50f, QuickstepPress.Ignored },
        { true, Ground, 5.9f, QuickstepPress.NoStamina },
    };

    [Theory, MemberData(nameof(Refusals))]
    public void Ineligible_weapons_blocking_states_and_too_little_stamina_are_refused(bool eligible, QuickstepBody body, float stamina, QuickstepPress expected)
    {
        var dash = new QuickstepMachine();
        Assert.Equal(expected, dash.Press(0, eligible, body, 10f, stamina, false));
        Assert.False(dash.Active);
    }

    [Fact]
    public void A_shield_shortens_invincibility_but_not_the_dash()
    {
        var shielded = new QuickstepMachine();
        // With a shield, at 0.15 the dash is still active but no longer invincible.
        shielded.Press(0, true, Ground, 10f, 50f, shield: true);
        shielded.Tick(0.15, 0.15f);

        Assert.True(shielded.Active);
        Assert.False(shielded.Invincible);
    }

    /// <summary>
    /// Only Knives in one hand and Unarmed pass. Swords fail, Knives as a Shield item fail, and a
    /// null skill fails.
    /// </summary>
    [Theory]
    [InlineData(WeaponSkill.Knives, WeaponItemType.OneHandedWeapon, true)]
    [InlineData(WeaponSkill.Unarmed, WeaponItemType.TwoHandedWeapon, true)]
    [InlineData(WeaponSkill.Swords, WeaponItemType.OneHandedWeapon, false)]
    [InlineData(WeaponSkill.Knives, WeaponItemType.Shield, false)]
    [InlineData(null, WeaponItemType.OneHandedWeapon, false)]
    public void Only_knives_and_unarmed_weapons_are_eligible(WeaponSkill? skill, WeaponItemType? type, bool expected) =>
        Assert.Equal(expected, QuickstepRules.Eligible(skill, type));

    /// <summary>
    /// The third value is MaxYAngle, the pitch that the Adaptive rows check.
    /// </summary>
    private static readonly AttackShape Vanilla = new(0.6f, 0f, 20f);

    [Fact]
    public void Vanilla_mode_other_characters_and_ranged_attacks_keep_the_game_shape()
    {
        var fixedMode = new SlopeSettings(SlopeMode.Fixed, 1f, 0.5f, 12f, 35f);

        // Null means the game's shape is kept: this happens in Vanilla mode and when either flag
        // is false. Fixed mode replaces the first two values with the settings' 1f and 0.5f, keeps
        // the pitch of 20f, and ignores the target of 2f.
        Assert.Null(SlopeAssist.Decide(new SlopeSettings(SlopeMode.Vanilla, 1f, 0.5f, 12f, 35f), new SlopeFacts(true, true, 30f, null), Vanilla));
        Assert.Null(SlopeAssist.Decide(fixedMode, new SlopeFacts(false, true, 30f, null), Vanilla));
        Assert.Null(SlopeAssist.Decide(fixedMode, new SlopeFacts(true, false, 30f, null), Vanilla));
        Assert.Equal(new AttackShape(1f, 0.5f, 20f), SlopeAssist.Decide(fixedMode, new SlopeFacts(true, true, 30f, 2f), Vanilla));
    }

    /// <summary>
    /// With threshold 12f and pitch 35f: a slope of 0 keeps 20, a slope of 12 lifts it to 35, and a
    /// NaN slope keeps 20. A target of -0.5 lifts it to 35, a target of 0.4 does not, and a pitch
    /// of 60 stays 60, because the pitch is never lowered.
    /// </summary>
    [Theory]
    [InlineData(0f, null, 20f, 20f)]
    [InlineData(12f, null, 20f, 35f)]
    [InlineData(float.NaN, null, 20f, 20f)]
    [InlineData(0f, -0.5f, 20f, 35f)]
    [InlineData(0f, 0.4f, 20f, 20f)]
    [InlineData(30f, null, 60f, 60f)]
    public void Adaptive_follows_slopes_and_targets_and_never_lowers_pitch(float slope, float? target, float vanillaPitch, float expected)
    {
        var adaptive = new SlopeSettings(SlopeMode.Adaptive, 1f, 0f, 12f, 35f);
        var shape = SlopeAssist.Decide(adaptive, new SlopeFacts(true, true, slope, target), new AttackShape(0.6f, 0f, vanillaPitch));
        Assert.Equal(expected, shape.Value.MaxYAngle);
    }

    [Fact]
    public void Saved_attack_values_are_taken_back_once()
    {
        // Take hands back the saved shape once and clears Pending. A second Take throws
        // InvalidOperationException.
        var restore = new SlopeRestore();
        restore.Save(Vanilla);

        Assert.Equal(Vanilla, restore.Take());
        Assert.False(restore.Pending);
        Assert.Throws<InvalidOperationException>(() => restore.Take());
    }
}
