using System;

namespace ZalraRia.Edge.Quickstep;

// One dodge quickstep: the press shortcut plus the dash window. Times are caller-supplied seconds so tests are deterministic.
public struct QuickstepBody
{
    public bool OnGround { get; set; }

    public bool Dead { get; set; }

    public bool Teleporting { get; set; }

    public bool InAttack { get; set; }

    public bool Encumbered { get; set; }

    public bool InDodge { get; set; }

    public bool Staggering { get; set; }

    public override string ToString() =>
        "ground=" + OnGround + " dead=" + Dead + " teleporting=" + Teleporting + " attack=" + InAttack
        + " encumbered=" + Encumbered + " dodge=" + InDodge + " stagger=" + Staggering;
}

/// <summary>What a quickstep press did.</summary>
public enum QuickstepPress
{
    Ignored,

    NoStamina,

    Started,

    HandedOffToRoll,
}

public sealed class QuickstepMachine
{
    public bool Active { get; private set; }

    public bool Invincible { get; private set; }

    public float StaminaUse { get; private set; }

    private float elapsed;

    private bool shield;

    /// <summary>
    /// The cooldown only counts while no dash runs, so an active dash never reports cooling down.
    /// </summary>
    public bool CoolingDown(double now) => !Active && now < readyAt;

    public QuickstepPress Press(
        double now,
        bool eligible,
        QuickstepBody body,
        float dodgeStaminaUse,
        float stamina,
        bool shield
    )
    {
        // Second press while running: the dodge still happens and still pays.
        if (Active)
        {
            // The handoff skips eligibility and cooldown; only the body state and stamina decide
            // it.
            if (!QuickstepRules.CanHandoff(body))
            {
                return QuickstepPress.Ignored;
            }

            // The handoff is priced at the cost stored when this dash started, not at the current
            // dodge cost.
            if (stamina < StaminaUse)
            {
                return QuickstepPress.NoStamina;
            }

            // The dash ends and the cooldown starts; the dodge runs its own course.
            Stop(now, true);
            return QuickstepPress.HandedOffToRoll;
        }

        if (!eligible || CoolingDown(now) || !QuickstepRules.CanStart(body))
        {
            return QuickstepPress.Ignored;
        }

        // Stamina is checked here but never deducted; the caller pays the returned StaminaUse.
        var use = QuickstepRules.StaminaUse(dodgeStaminaUse);
        if (stamina < use)
        {
            return QuickstepPress.NoStamina;
        }

        Active = true;
        Invincible = true;
        elapsed = 0f;
        // The shield flag is latched per dash, so changing it mid-dash has no effect until the
        // next start.
        this.shield = shield;
        StaminaUse = use;
        return QuickstepPress.Started;
    }

    public void Tick(double now, float dt)
    {
        if (!Active)
        {
            return;
        }

        // A negative dt is treated as zero so elapsed time never runs backwards.
        elapsed += Math.Max(0f, dt);
        // With a shield, invincibility ends after 0.15 s while the dash runs on to 0.25 s. Without
        // one, it lasts the whole dash.
        if (shield && elapsed >= QuickstepRules.ShieldInvincibilityDuration)
        {
            Invincible = false;
        }

        // The cooldown is measured from the caller's now at this tick, so a coarse tick shifts
        // readyAt later by up to one frame.
        if (elapsed >= QuickstepRules.DashDuration)
        {
            Stop(now, true);
        }
    }

    /// <summary>
    /// Passing readyAt with no cooldown start leaves any earlier cooldown unchanged; an interrupt
    /// never starts a new one.
    /// </summary>
    public void Interrupt() => Stop(readyAt, false);

    private void Stop(double now, bool startCooldown)
    {
        Active = false;
        Invincible = false;
        if (startCooldown)
        {
            // Example: a dash that ends at 10.0 is ready again at 10.5.
            readyAt = now + QuickstepRules.CooldownDuration;
        }
    }

    // Until this instant the state is cooldown. Negative infinity means no cooldown has started.
    private double readyAt = double.NegativeInfinity;
}
