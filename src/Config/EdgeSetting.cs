/*
 * Declares every Edge option as a typed, validated object and gathers them into one ordered list.
 * The abstract base holds section, key, scope, description, choices and visibility, and checks
 * them when built. The generic subclass adds default, safe value, optional range and normalizer,
 * and exposes them boxed for code that handles settings without knowing their type. The factory
 * methods on the base build each kind and supply the normalizer that clamps or falls back to the
 * default. EdgeSettings holds the static instances per section, and All lists them in section
 * order, so a declaration breaking any rule throws when its section class is first initialized.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace ZalraRia.Edge.Config;

/// <summary>
/// The declarative description of every Edge option: section, key, scope, range or choices, normalizer, and, for
/// cheats, the safe value.
/// </summary>
public abstract class EdgeSetting
{
    /// <summary>
    /// One shared empty list stands in for every setting without choices, so Choices is never null.
    /// </summary>
    private static readonly IReadOnlyList<string> NoChoices = Array.Empty<string>();

    /// <summary>
    /// Being private protected, only subclasses in this assembly can call this. The checks run in
    /// order and throw on the first broken rule, before any property is set.
    /// </summary>
    private protected EdgeSetting(
        string section, string key, SettingScope scope, string description, IReadOnlyList<string> choices, bool hidden)
    {
        // A name such as " General" fails because trimming changes it; null or whitespace fails
        // the first test. Id joins Section and Key with a dot, so stray spaces would change the
        // id.
        if (string.IsNullOrWhiteSpace(section) || section.Trim() != section) throw new ArgumentException("Expected a trimmed section name.", nameof(section));
        if (string.IsNullOrWhiteSpace(key) || key.Trim() != key) throw new ArgumentException("Expected a trimmed key.", nameof(key));
        // Enum.IsDefined rejects casts such as (SettingScope)7 that the enum type alone would
        // accept.
        if (!Enum.IsDefined(typeof(SettingScope), scope)) throw new ArgumentException("Unknown scope.", nameof(scope));
        if (string.IsNullOrWhiteSpace(description)) throw new ArgumentException("Expected a description.", nameof(description));
        // Checked here, before the subclass runs, so no hidden cheat can be built by any factory.
        if (hidden && scope == SettingScope.Cheat) throw new ArgumentException(section + "." + key + ": a cheat cannot be hidden; cheats stay visible for review.", nameof(hidden));
        Section = section;
        Key = key;
        Scope = scope;
        Description = description;
        // A null choices argument becomes the shared empty list.
        Choices = choices ?? NoChoices;
        Hidden = hidden;
    }

    /// <summary>The section name as shipped (EdgeSettings.General.Section and the other section constants).</summary>
    public string Section { get; }

    /// <summary>
    /// The key within its section, such as "Enabled"; only Id combines it with the section.
    /// </summary>
    public string Key { get; }

    /// <summary>The stable id: Section dot Key.</summary>
    public string Id => Section + "." + Key;

    /// <summary>
    /// EdgeCheats.Effective accepts only Cheat settings, and EdgeCheats.Gated accepts only
    /// ServerAuthoritative numbers, so this value decides which of those calls a setting may pass.
    /// </summary>
    public SettingScope Scope { get; }

    /// <summary>The setting's own English description.</summary>
    public string Description { get; }

    /// <summary>Member names accepted by a choice setting, in order; empty for toggles, numbers and text values.</summary>
    public IReadOnlyList<string> Choices { get; }

    /// <summary>Never true for cheats; cheats stay visible for review.</summary>
    public bool Hidden { get; }

    /// <summary>
    /// For EdgeSetting&lt;T&gt; this is typeof(T), such as float for a Number setting or the enum
    /// type for a Choice setting.
    /// </summary>
    public abstract Type ValueType { get; }
    /// <summary>
    /// The default boxed; it always passed its own normalizer when the setting was built.
    /// </summary>
    public abstract object DefaultValue { get; }

    /// <summary>The safe value of a cheat; null for every other scope.</summary>
    public abstract object SafeValue { get; }

    /// <summary>Range bounds boxed (int or float); null for toggles, choices and text values.</summary>
    public abstract object Minimum { get; }
    /// <summary>
    /// Boxed like Minimum and null in the same cases; for Integer and Number settings it never lies
    /// below Minimum.
    /// </summary>
    public abstract object Maximum { get; }

    /// <summary>Clamps a boxed value to the setting's type and range; a value of any other type yields the default.</summary>
    public abstract object NormalizeBoxed(object value);

    /// <summary>
    /// For example "1 - General.Enabled (ServerAuthoritative)" or "8 - Data.Ranged Rules
    /// (ServerAuthoritative, hidden)".
    /// </summary>
    public override string ToString() => Id + " (" + Scope + (Hidden ? ", hidden" : "") + ")";

    /// <summary>
    /// Every bool is valid, so the normalizer returns its input. The nullable safe value boxes to
    /// null when absent, and the generic constructor then demands it for cheats and forbids it for
    /// every other scope.
    /// </summary>
    public static EdgeSetting<bool> Toggle(
        string section, string key, bool defaultValue, SettingScope scope, string description,
        bool? safe = null, bool hidden = false) =>
        new(section, key, scope, description, defaultValue, safe, null, v => v, hidden: hidden);

    /// <summary>
    /// The clamp raises first and then lowers: on Arrow Recovery Chance, 0 to 100, 150 becomes 100
    /// and -5 becomes 0.
    /// </summary>
    public static EdgeSetting<int> Integer(
        string section, string key, int defaultValue, int min, int max, SettingScope scope, string description)
    {
        // Equal bounds pass and pin the setting to one value.
        if (min > max) throw new ArgumentException("Minimum above maximum.", nameof(min));
        return new(section, key, scope, description, defaultValue, null, (min, max),
            v => Math.Min(max, Math.Max(min, v)));
    }

    /// <summary>
    /// A finite range. NaN and infinities normalize to the default, never to a bound.
    /// </summary>
    public static EdgeSetting<float> Number(
        string section, string key, float defaultValue, float min, float max, SettingScope scope, string description)
    {
        // Written as !(min <= max) so that a NaN bound also fails, since every comparison with NaN
        // is false.
        if (!(min <= max) || float.IsInfinity(min) || float.IsInfinity(max)) throw new ArgumentException("Expected a finite range.", nameof(min));
        // On Restore Delay, 0 to 5 with default 0.5: 7.2 gives 5, -1 gives 0, and NaN or an
        // infinity gives 0.5.
        return new(section, key, scope, description, defaultValue, null, (min, max),
            v => float.IsNaN(v) || float.IsInfinity(v) ? defaultValue : Math.Min(max, Math.Max(min, v)));
    }

    /// <summary>Declares its choice list from the enum's member names in declaration order.</summary>
    public static EdgeSetting<TEnum> Choice<TEnum>(
        string section, string key, TEnum defaultValue, SettingScope scope, string description)
        where TEnum : struct, Enum =>
        new(section, key, scope, description, defaultValue, null, null,
            v => Enum.IsDefined(typeof(TEnum), v) ? v : defaultValue, Enum.GetNames(typeof(TEnum)));

    /// <summary>
    /// Unranged text with a caller-supplied normalizer.
    /// </summary>
    public static EdgeSetting<string> Text(
        string section, string key, string defaultValue, SettingScope scope, string description,
        Func<string, string> normalize, bool hidden = false) =>
        new(section, key, scope, description, defaultValue, null, null, normalize ?? throw new ArgumentNullException(nameof(normalize)), hidden: hidden);
}

/// <summary>
/// A declared setting of one value type.
/// </summary>
public sealed class EdgeSetting<T> : EdgeSetting
{
    /// <summary>
    /// The rule chosen by the factory; Normalize and NormalizeBoxed both end here.
    /// </summary>
    private readonly Func<T, T> normalize;
    /// <summary>
    /// Kept apart from Safe because Safe also holds the default for non-cheats; SafeValue reads
    /// this flag to return null for them.
    /// </summary>
    private readonly bool hasSafe;
    /// <summary>
    /// Set only by Integer and Number; null for toggles, choices and text, which makes Minimum and
    /// Maximum null.
    /// </summary>
    private readonly (T min, T max)? range;

    /// <summary>
    /// Internal, so settings are built through the factories. The base checks run first, then the
    /// normalizer, the default and the safe value are checked in that order.
    /// </summary>
    internal EdgeSetting(
        string section, string key, SettingScope scope, string description, T defaultValue,
        object safe, (T min, T max)? range, Func<T, T> normalize,
        IReadOnlyList<string> choices = null, bool hidden = false)
        : base(section, key, scope, description, choices, hidden)
    {
        // Checked before the default test below calls it, so a null rule throws
        // ArgumentNullException rather than failing inside that call.
        this.normalize = normalize ?? throw new ArgumentNullException(nameof(normalize));
        // Stored for Minimum and Maximum only; the clamping itself lives in the normalizer.
        this.range = range;
        // The default has to pass its own rule.
        if (!EqualityComparer<T>.Default.Equals(normalize(defaultValue), defaultValue))
            throw new ArgumentException(Id + ": the default is outside its own rule.", nameof(defaultValue));
        // Assigned only after the default has passed its own rule.
        Default = defaultValue;
        // The safe value arrives as object; the cast to T needs it to be a boxed T, which Toggle
        // supplies from its bool? argument.
        if (scope == SettingScope.Cheat)
        {
            // A cheat with no safe value could not be locked, so it is rejected.
            if (safe == null) throw new ArgumentException(Id + ": a cheat needs a safe value.", nameof(safe));
            // Default and safe must match, so an untouched configuration never turns a cheat on:
            // No Secondary Cooldowns has both false.
            if (!EqualityComparer<T>.Default.Equals(defaultValue, (T)safe)) throw new ArgumentException(Id + ": a cheat must default to its safe value.", nameof(defaultValue));
            // Not normalized again: being equal to the default, it already passed the rule.
            Safe = (T)safe;
            // Marks this as a cheat's safe value, so SafeValue returns it boxed instead of null.
            hasSafe = true;
        }
        else if (safe != null)
        {
            // A safe value on a non-cheat is rejected rather than ignored.
            throw new ArgumentException(Id + ": only cheats have a safe value.", nameof(safe));
        }
        else
            Safe = defaultValue;
    }

    /// <summary>
    /// Also the fallback for NormalizeBoxed and for the Choice and Number rules when input is out
    /// of rule.
    /// </summary>
    public T Default { get; }

    /// <summary>The cheat's locked value; the default for every non-cheat setting.</summary>
    public T Safe { get; }

    /// <summary>
    /// EdgeCheats.Effective and Gated pass stored values through here unless the cheat is locked.
    /// </summary>
    public T Normalize(T value) => normalize(value);

    /// <summary>
    /// Always the generic argument, so callers holding the base type can tell which Normalize would
    /// apply.
    /// </summary>
    public override Type ValueType => typeof(T);
    public override object DefaultValue => Default;
    /// <summary>
    /// The flag, not Safe, decides, since for non-cheats Safe silently equals Default.
    /// </summary>
    public override object SafeValue => hasSafe ? (object)Safe : null;
    /// <summary>
    /// Boxes the generic bound, so an Integer setting yields a boxed int and a Number setting a
    /// boxed float.
    /// </summary>
    public override object Minimum => range.HasValue ? (object)range.Value.min : null;
    public override object Maximum => range.HasValue ? (object)range.Value.max : null;

    /// <summary>
    /// No conversion is attempted: a boxed int 2 given to Bow Zoom Factor is not a float, so the
    /// result is 1.5, not 2. Null also fails the type test and gives the default.
    /// </summary>
    public override object NormalizeBoxed(object value) => value is T v ? Normalize(v) : Default;
}

/// <summary>
/// Every Edge option, in section order 1 - General through 9 - Import.
/// </summary>
public static class EdgeSettings
{
    /// <summary>Every setting in section order; read-only.</summary>
    public static IReadOnlyList<EdgeSetting> All { get; } = Array.AsReadOnly(new EdgeSetting[]
    {
        General.Enabled, General.SecondariesEnabled, General.QuickstepEnabled, General.SlopeAssistEnabled, General.EquipmentEnabled, General.DodgeCancel, General.DodgeCancelOnlyBeforeHit, General.DodgeCancelExtraStaminaCost, General.InscriptionCooldownBonus,
        Ranged.OneHandedElementalPreset, Ranged.FireballStaffPreset, Ranged.RapidfireStaffPreset, Ranged.LightningStaffPreset, Ranged.BowPreset, Ranged.CrossbowPreset, Ranged.BombPreset, Ranged.ArrowRecoveryChance, Ranged.ArrowsToCrosshair,
        BloodMagic.SummonQualityPreset, BloodMagic.SummonLifetimeSeconds, BloodMagic.LifetimeMultiplierAtSkill100, BloodMagic.HealthCostUsesMaxHealth, BloodMagic.HealthCostSkillRaiseFactor,
        Slope.Mode, Slope.AttackHeight, Slope.AttackOffset, Slope.AdaptiveSlopeThreshold, Slope.AdaptiveMaxPitch,
        Equipment.SwimMode, Equipment.RestoreDelay, Equipment.AutoEquipLastShield, Equipment.KeepCrossbowLoaded, Equipment.ReturnThrownWeapons,
        Interface.CooldownHud, Interface.SecondaryTooltips, Interface.KeyHints, Interface.BowZoom, Interface.BowZoomFactor, Interface.DrawIndicator,
        Cheats.NoSecondaryCooldowns,
        Data.RangedRules, Data.MeleeRules, Data.BloodMagicRules,
        Import.ImportedSources,
    });

    /// <summary>
    /// Almost every switch here is owned by the host or server; only Equipment Enabled is the
    /// player's own.
    /// </summary>
    public static class General
    {
        /// <summary>
        /// The numeric prefix keeps sections sorted; ids read like "1 - General.Enabled".
        /// </summary>
        public const string Section = "1 - General";

        public static readonly EdgeSetting<bool> Enabled = EdgeSetting.Toggle(Section, "Enabled", true, SettingScope.ServerAuthoritative,
            "Whole product. Off: attacks, swimming and slopes behave as the game does.");

        public static readonly EdgeSetting<bool> SecondariesEnabled = EdgeSetting.Toggle(Section, "Secondaries Enabled", true, SettingScope.ServerAuthoritative,
            "Adds a secondary attack to weapons, chosen by the presets below. Off: weapons use only the game's attacks.");

        public static readonly EdgeSetting<bool> QuickstepEnabled = EdgeSetting.Toggle(Section, "Quickstep Enabled", true, SettingScope.ServerAuthoritative,
            "Quickstep dash for knives and Unarmed-skill weapons.");

        public static readonly EdgeSetting<bool> SlopeAssistEnabled = EdgeSetting.Toggle(Section, "Slope Assist Enabled", true, SettingScope.ServerAuthoritative,
            "Melee swings connect with creatures up or down a slope.");

        /// <summary>
        /// Local scope, unlike the rest of this section, matching the Local settings of the
        /// Equipment section.
        /// </summary>
        public static readonly EdgeSetting<bool> EquipmentEnabled = EdgeSetting.Toggle(Section, "Equipment Enabled", true, SettingScope.Local,
            "Weapons back in hand after a swim and the last shield coming back with a one-handed weapon.");

        public static readonly EdgeSetting<bool> DodgeCancel = EdgeSetting.Toggle(Section, "Dodge Cancel", false, SettingScope.ServerAuthoritative,
            "Dodge or press block during an attack to cancel it. Uses the game's controls and normal dodge cost.");

        /// <summary>
        /// Only meaningful together with Dodge Cancel, declared above; both default to off.
        /// </summary>
        public static readonly EdgeSetting<bool> DodgeCancelOnlyBeforeHit = EdgeSetting.Toggle(Section, "Dodge Cancel Only Before The Hit", false, SettingScope.ServerAuthoritative,
            "Dodge Cancel works only until the attack lands its hit. Off: an attack can also be canceled during its follow-through. Host or server; default off; applies at once.");

        /// <summary>
        /// Range 0 to 100 with default 0; out-of-range input clamps, and NaN falls back to 0.
        /// </summary>
        public static readonly EdgeSetting<float> DodgeCancelExtraStaminaCost = EdgeSetting.Number(Section, "Dodge Cancel Extra Stamina Cost", 0f, 0f, 100f, SettingScope.ServerAuthoritative,
            "Stamina a Dodge Cancel costs on top of the dodge. Without enough stamina the attack is not canceled. 0 adds no cost. Host or server; applies at once.");

        public static readonly EdgeSetting<bool> InscriptionCooldownBonus = EdgeSetting.Toggle(Section, "Inscription Cooldown Bonus", true, SettingScope.ServerAuthoritative,
            "Quickened and Swift Casting on a weapon (Inscribe inscriptions) shorten its secondary cooldowns, at most by half. Off: secondary cooldowns ignore inscriptions. Inscribe's Inscription Effects setting also turns this off. Host or server; default on; applies at once.");
    }

    /// <summary>
    /// Shared text appended to every ranged preset description; its names follow the RangedPreset
    /// members in their declared order.
    /// </summary>
    private const string RangedChoices = " Barrage: fires several projectiles in a spread."
        + " Volley: lobs several projectiles that land around the aimed point."
        + " Piercing: shots pass through several targets, weaker after each hit."
        + " Scatter: splits into ricocheting projectiles on its first surface hit."
        + " Spiral: fires projectiles in a turning spiral around the aim."
        + " Sentinel: hovering projectiles hunt nearby enemies."
        + " Meteor: calls projectiles down from above around the aimed point."
        + " Burst: repeats the weapon's full shot several times in a row."
        + " Off: no Edge secondary; the weapon keeps its own secondary attack, if it has one.";

    /// <summary>
    /// Each weapon class gets its own preset choice; all are owned by the host or server.
    /// </summary>
    public static class Ranged
    {
        public const string Section = "2 - Ranged";

        /// <summary>
        /// Choice fills Choices with the RangedPreset member names, so every ranged preset offers
        /// the same list.
        /// </summary>
        public static readonly EdgeSetting<RangedPreset> OneHandedElementalPreset = EdgeSetting.Choice(Section, "One-Handed Elemental Weapon Preset",
            RangedPreset.Barrage, SettingScope.ServerAuthoritative,
            "Secondary attack of one-handed elemental weapons." + RangedChoices);

        public static readonly EdgeSetting<RangedPreset> FireballStaffPreset = EdgeSetting.Choice(Section, "Fireball Staff Preset",
            RangedPreset.Sentinel, SettingScope.ServerAuthoritative,
            "Secondary attack of fireball staves." + RangedChoices);

        public static readonly EdgeSetting<RangedPreset> RapidfireStaffPreset = EdgeSetting.Choice(Section, "Rapidfire Staff Preset",
            RangedPreset.Spiral, SettingScope.ServerAuthoritative,
            "Secondary attack of rapid-fire staves." + RangedChoices);

        public static readonly EdgeSetting<RangedPreset> LightningStaffPreset = EdgeSetting.Choice(Section, "Lightning Staff Preset",
            RangedPreset.Burst, SettingScope.ServerAuthoritative,
            "Secondary attack of lightning staves." + RangedChoices);

        public static readonly EdgeSetting<RangedPreset> BowPreset = EdgeSetting.Choice(Section, "Bow Preset",
            RangedPreset.Barrage, SettingScope.ServerAuthoritative,
            "Secondary attack of bows." + RangedChoices);

        public static readonly EdgeSetting<RangedPreset> CrossbowPreset = EdgeSetting.Choice(Section, "Crossbow Preset",
            RangedPreset.Burst, SettingScope.ServerAuthoritative,
            "Secondary attack of crossbows." + RangedChoices);

        /// <summary>
        /// The enum is named by its namespace because inside this class the simple name BombPreset
        /// would mean this field, whose type is not the enum.
        /// </summary>
        public static readonly EdgeSetting<BombPreset> BombPreset = EdgeSetting.Choice(Section, "Bomb Preset",
            Edge.Config.BombPreset.Auto, SettingScope.ServerAuthoritative,
            "Secondary attack of bombs. StickyDetonator: throws charges that stick; block to detonate them. OverchargedBomb: spends extra bombs for a bigger, stronger blast. Auto: Overcharged Bomb when the bomb has an area, else Sticky Detonator. Off: no Edge secondary; the bomb keeps its own secondary attack, if it has one.");

        /// <summary>
        /// Integer percent from 0 to 100; the description says 0 turns recovery off.
        /// </summary>
        public static readonly EdgeSetting<int> ArrowRecoveryChance = EdgeSetting.Integer(Section, "Arrow Recovery Chance", 25, 0, 100, SettingScope.ServerAuthoritative,
            "Percent chance that an arrow you shot can be picked up where it hit the ground or an object. Arrows that hit creatures, land in water or burn are lost. 0 turns it off.");

        public static readonly EdgeSetting<bool> ArrowsToCrosshair = EdgeSetting.Toggle(Section, "Arrows To Crosshair", false, SettingScope.ServerAuthoritative,
            "Your arrows, bolts, thrown weapons and staff shots leave toward the point under the crosshair instead of parallel to the camera, so near targets are hit where you aim. Only the launch direction changes; gravity, speed and spread stay the game's. Host or server; default off; applies at once. Your own value applies on servers without Edge.");
    }

    public static class BloodMagic
    {
        public const string Section = "3 - Blood Magic";

        /// <summary>
        /// Qualified for the same reason as the Bomb Preset: the field shares its enum's name.
        /// </summary>
        public static readonly EdgeSetting<SummonQualityPreset> SummonQualityPreset = EdgeSetting.Choice(Section, "Summon Quality Preset",
            Edge.Config.SummonQualityPreset.LevelByQuality, SettingScope.ServerAuthoritative,
            "Staff quality raises summon level or summon count.");

        /// <summary>
        /// Zero is inside the range; the description says it turns lifetimes off, and the top bound
        /// is 86400 seconds.
        /// </summary>
        public static readonly EdgeSetting<int> SummonLifetimeSeconds = EdgeSetting.Integer(Section, "Summon Lifetime Seconds", 1200, 0, 86400, SettingScope.ServerAuthoritative,
            "Base summon lifetime in seconds; 0 turns lifetimes off.");

        /// <summary>
        /// Range 1 to 10, so the multiplier can never shrink a lifetime below its base.
        /// </summary>
        public static readonly EdgeSetting<float> LifetimeMultiplierAtSkill100 = EdgeSetting.Number(Section, "Lifetime Multiplier At Skill 100", 2f, 1f, 10f, SettingScope.ServerAuthoritative,
            "Lifetime multiplier at Blood Magic 100, scaled linearly from 1 at skill 0.");

        public static readonly EdgeSetting<bool> HealthCostUsesMaxHealth = EdgeSetting.Toggle(Section, "Health Cost Uses Max Health", true, SettingScope.ServerAuthoritative,
            "Blood Magic health costs are a share of maximum health.");

        public static readonly EdgeSetting<float> HealthCostSkillRaiseFactor = EdgeSetting.Number(Section, "Health Cost Skill Raise Factor", 0.01f, 0f, 0.1f, SettingScope.ServerAuthoritative,
            "Blood Magic experience per health point consumed.");
    }

    public static class Slope
    {
        public const string Section = "4 - Slope";

        /// <summary>
        /// Defaults to Fixed, so the sweep uses Attack Height and Attack Offset below unless
        /// changed.
        /// </summary>
        public static readonly EdgeSetting<SlopeMode> Mode = EdgeSetting.Choice(Section, "Mode",
            SlopeMode.Fixed, SettingScope.ServerAuthoritative,
            "Off, Fixed (attack height and offset) or Adaptive (also follows the camera pitch on slopes and toward targets above or below).");

        /// <summary>
        /// Default 1 meter, inside its 0 to 5 range.
        /// </summary>
        public static readonly EdgeSetting<float> AttackHeight = EdgeSetting.Number(Section, "Attack Height", 1f, 0f, 5f, SettingScope.ServerAuthoritative,
            "Height in meters the player's melee sweep starts from (the game uses 0.6).");

        public static readonly EdgeSetting<float> AttackOffset = EdgeSetting.Number(Section, "Attack Offset", 0f, 0f, 5f, SettingScope.ServerAuthoritative,
            "Forward offset in meters of the player's melee sweep.");

        /// <summary>
        /// In degrees, 0 to 45, read only in Adaptive mode.
        /// </summary>
        public static readonly EdgeSetting<float> AdaptiveSlopeThreshold = EdgeSetting.Number(Section, "Adaptive Slope Threshold", 12f, 0f, 45f, SettingScope.ServerAuthoritative,
            "Adaptive: ground steeper than this many degrees lets swings follow the camera pitch.");

        /// <summary>
        /// Limit in degrees, 0 to 70, read only in Adaptive mode.
        /// </summary>
        public static readonly EdgeSetting<float> AdaptiveMaxPitch = EdgeSetting.Number(Section, "Adaptive Max Pitch", 35f, 0f, 70f, SettingScope.ServerAuthoritative,
            "Adaptive: most degrees a swing may tilt up or down.");
    }

    public static class Equipment
    {
        public const string Section = "5 - Equipment";

        /// <summary>
        /// Qualified for the same reason as the Bomb Preset: the field shares its enum's name.
        /// </summary>
        public static readonly EdgeSetting<SwimMode> SwimMode = EdgeSetting.Choice(Section, "Swim Mode",
            Edge.Config.SwimMode.AutoRestore, SettingScope.Local,
            "AutoRestore: weapons hidden by swimming come back after leaving the water. KeepInHand: never hidden while swimming. Off: as the game does.");

        /// <summary>
        /// Seconds from 0 to 5; NaN or infinities fall back to 0.5.
        /// </summary>
        public static readonly EdgeSetting<float> RestoreDelay = EdgeSetting.Number(Section, "Restore Delay", 0.5f, 0f, 5f, SettingScope.Local,
            "Seconds out of the water before weapons come back (avoids flicker at the shoreline).");

        public static readonly EdgeSetting<bool> AutoEquipLastShield = EdgeSetting.Toggle(Section, "Auto Equip Last Shield", true, SettingScope.Local,
            "Equipping a one-handed weapon with an empty left hand also equips the shield you used last.");

        /// <summary>
        /// Owned by the host or server, unlike the Local settings around it in this section.
        /// </summary>
        public static readonly EdgeSetting<bool> KeepCrossbowLoaded = EdgeSetting.Toggle(Section, "Keep Crossbow Loaded", true, SettingScope.ServerAuthoritative,
            "A crossbow put away loaded stays loaded when drawn again. Firing still empties it.");

        /// <summary>
        /// Server-owned like Keep Crossbow Loaded; the others here are the player's own.
        /// </summary>
        public static readonly EdgeSetting<bool> ReturnThrownWeapons = EdgeSetting.Toggle(Section, "Return Thrown Weapons", true, SettingScope.ServerAuthoritative,
            "A thrown weapon that is not used up, such as a spear or a secondary-attack throw, goes back into your inventory in the slot it left when it lands. If that slot is taken it uses a free slot; with no room it falls where it landed.");
    }

    public static class Interface
    {
        public const string Section = "6 - Interface";

        public static readonly EdgeSetting<bool> CooldownHud = EdgeSetting.Toggle(Section, "Cooldown HUD", true, SettingScope.Local,
            "Show secondary cooldowns and charges.");

        public static readonly EdgeSetting<bool> SecondaryTooltips = EdgeSetting.Toggle(Section, "Secondary Tooltips", true, SettingScope.Local,
            "Weapon tooltips name the secondary preset.");

        public static readonly EdgeSetting<bool> KeyHints = EdgeSetting.Toggle(Section, "Key Hints", true, SettingScope.Local,
            "Show secondary and detonate key hints.");

        public static readonly EdgeSetting<bool> BowZoom = EdgeSetting.Toggle(Section, "Bow Zoom", true, SettingScope.Local,
            "The camera zooms in as you draw a bow and back out when you release.");

        public static readonly EdgeSetting<float> BowZoomFactor = EdgeSetting.Number(Section, "Bow Zoom Factor", 1.5f, 1f, 3f, SettingScope.Local,
            "Magnification at full draw (1 means no zoom).");

        public static readonly EdgeSetting<bool> DrawIndicator = EdgeSetting.Toggle(Section, "Draw Indicator", true, SettingScope.Local,
            "A small bar under the crosshair fills as you draw a bow and lights up at full draw.");
    }

    /// <summary>
    /// Each cheat declared here must carry a safe value equal to its default and may not be hidden.
    /// </summary>
    public static class Cheats
    {
        public const string Section = "7 - Cheats";

        /// <summary>
        /// Both default and safe value are false, so locking the cheat through EdgeCheats gives the
        /// same result as leaving it untouched.
        /// </summary>
        public static readonly EdgeSetting<bool> NoSecondaryCooldowns = EdgeSetting.Toggle(Section, "No Secondary Cooldowns", false, SettingScope.Cheat,
            "Cheat. Secondary attacks have no cooldown. Each hit still keeps its short built-in delay.",
            safe: false);
    }

    // Managed by Edge only: the server's rules of a family travel as one verbatim, hidden, server-authoritative value.
    public static class Data
    {
        /// <summary>
        /// EdgeDataFiles.Carrier maps the three rule families onto these settings.
        /// </summary>
        public const string Section = "8 - Data";

        /// <summary>
        /// The empty default must survive TextRules.Verbatim unchanged, or building this setting
        /// throws.
        /// </summary>
        public static readonly EdgeSetting<string> RangedRules = EdgeSetting.Text(Section, "Ranged Rules", "",
            SettingScope.ServerAuthoritative, "Managed by Edge: the server's Edge.Ranged rules.", TextRules.Verbatim, hidden: true);

        public static readonly EdgeSetting<string> MeleeRules = EdgeSetting.Text(Section, "Melee Rules", "",
            SettingScope.ServerAuthoritative, "Managed by Edge: the server's Edge.Melee rules.", TextRules.Verbatim, hidden: true);

        public static readonly EdgeSetting<string> BloodMagicRules = EdgeSetting.Text(Section, "Blood Magic Rules", "",
            SettingScope.ServerAuthoritative, "Managed by Edge: the server's Edge.BloodMagic rules.", TextRules.Verbatim, hidden: true);
    }

    // Managed by Edge only: a hidden, local record of imported sources.
    public static class Import
    {
        /// <summary>
        /// Unlike the Data section, this record is Local, so each player keeps their own.
        /// </summary>
        public const string Section = "9 - Import";

        /// <summary>
        /// Hidden and Local, with the empty default checked against its normalizer like any other.
        /// </summary>
        public static readonly EdgeSetting<string> ImportedSources = EdgeSetting.Text(Section, "Imported Sources", "",
            SettingScope.Local, "Managed by Edge.", TextRules.Verbatim, hidden: true);
    }
}

/// <summary>Who owns a setting's value: this player, the host or server, or the host or server as a cheat.</summary>
public enum SettingScope { Local, ServerAuthoritative, Cheat }

/// <summary>The ranged preset choices, as EdgeSettings' RangedChoices text lists them.</summary>
public enum RangedPreset { Barrage, Volley, Piercing, Scatter, Spiral, Sentinel, Meteor, Burst, Off }

/// <summary>The Bomb Preset choices; Auto picks by the bomb's area.</summary>
public enum BombPreset { StickyDetonator, OverchargedBomb, Auto, Off }

/// <summary>What staff quality raises: summon level or summon count.</summary>
public enum SummonQualityPreset { LevelByQuality, CountByQuality }

/// <summary>Vanilla leaves the game's sweep alone.</summary>
public enum SlopeMode { Vanilla, Fixed, Adaptive }

/// <summary>
/// Equipment.SwimMode offers these names in this order as its choices, defaulting to AutoRestore.
/// </summary>
public enum SwimMode { AutoRestore, KeepInHand, Off }
