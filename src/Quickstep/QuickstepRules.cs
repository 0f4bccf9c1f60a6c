using System;
using ZalraRia.Edge.Secondaries;

namespace ZalraRia.Edge.Quickstep;

// The quickstep acceptance rules and facts, separate from the state machine. Only Knives and Unarmed qualify.
public static class QuickstepRules
{
    public const float DashAcceleration = 200f;

    public const float DashDuration = 0.25f;

    public const float ShieldInvincibilityDuration = 0.15f;

    public const float CooldownDuration = 0.5f;

    public const float StaminaUsageFactor = 0.6f;

    // Eligibility: a known skill and item type, not a shield, and Knives or Unarmed.
    public static bool Eligible(WeaponSkill? skill, WeaponItemType? itemType) =>
        skill != null && itemType != null && itemType != WeaponItemType.Shield &&
        (skill is WeaponSkill.Knives or WeaponSkill.Unarmed);

    /// <summary>
    /// Any single blocking state refuses the start; an already running game dodge also blocks,
    /// unlike the handoff test below.
    /// </summary>
    public static bool CanStart(QuickstepBody b) =>
        b.OnGround && !b.Dead && !b.Teleporting && !b.InAttack && !b.Encumbered && !b.InDodge
        && !b.Staggering;

    // Same except no dodge test: the player's own dodge input is the trigger while a quickstep is running.
    public static bool CanHandoff(QuickstepBody b) =>
        b.OnGround && !b.Dead && !b.Teleporting && !b.InAttack && !b.Encumbered
        && !b.Staggering;

    /// <summary>
    /// Example: a dodge cost of 10 gives 6 stamina. A negative cost clamps to 0 rather than
    /// granting stamina.
    /// </summary>
    public static float StaminaUse(float dodgeStaminaUse) => Math.Max(0f, dodgeStaminaUse * StaminaUsageFactor);
}
