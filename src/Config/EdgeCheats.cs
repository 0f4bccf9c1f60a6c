using System;

namespace ZalraRia.Edge.Config;

/// <summary>Reading EdgeSetting.Cheats.*: the one place allowed to tell a cheat's setting from the consequence of using it.</summary>
public static class EdgeCheats
{
    /// <summary>
    /// Returns the cheat's safe value while locked, whatever is stored; otherwise the stored value
    /// after normalizing. Only Cheat-scoped settings are accepted, so other settings cannot be
    /// forced to a safe value here.
    /// </summary>
    public static T Effective<T>(EdgeSetting<T> setting, bool locked, T value)
    {
        if (setting == null) throw new ArgumentNullException(nameof(setting));
        if (setting.Scope != SettingScope.Cheat) throw new ArgumentException(setting.Id + " is not a cheat.", nameof(setting));
        return locked ? setting.Safe : setting.Normalize(value);
    }

    /// <summary>Tunes a cheat's consequence: the stored number applies only while the cheat is effective; otherwise the number's default applies.</summary>
    public static T Gated<T>(EdgeSetting<bool> cheat, bool locked, bool enabled, EdgeSetting<T> number, T value)
    {
        // The cheat argument is checked by Effective, which throws when it is null or not a cheat.
        if (number == null) throw new ArgumentNullException(nameof(number));
        if (number.Scope != SettingScope.ServerAuthoritative) throw new ArgumentException(number.Id + " must be a ServerAuthoritative number to tune a cheat.", nameof(number));
        // While the cheat is locked or off, the stored number is ignored and the number's Default
        // applies, not its Safe.
        return Effective(cheat, locked, enabled) ? number.Normalize(value) : number.Default;
    }

    /// <summary>
    /// While locked this is always false, since the cheat's safe value is false.
    /// </summary>
    public static bool NoSecondaryCooldowns(bool locked, bool enabled) =>
        Effective(EdgeSettings.Cheats.NoSecondaryCooldowns, locked, enabled);
}
