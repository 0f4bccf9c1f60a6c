/*
 * Turns an older mod's config text into a plan of Edge setting values plus notes, and maps old
 * YAML rule file names to Edge's names, all without touching disk or game. SourceConfig.Parse
 * splits the text into section, key and raw value entries. SourceImport.Plan picks the key table
 * and skip table for the chosen source and looks up each "Section.Key". Entries that map go
 * through Add and Convert, which parse the raw value by the setting's type and fall back to the
 * setting's default with a note when it cannot be used. ImportPlan.Report renders the result as
 * text, formatting values in invariant culture, and YamlImport.Plan maps file paths by name alone
 * into copies plus notes.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using ZalraRia.Edge.Config;

namespace ZalraRia.Edge.Conversion
{
    /// <summary>
    /// Kinds in use: Fallback means the default replaced an unreadable value, and Clamped means
    /// NormalizeBoxed altered a parsed value. Skipped covers a key in the skip table, the cheat key
    /// without authority, a second value for an already set setting, or a non-rule YAML file.
    /// Unknown means the key is not in the source's table.
    /// </summary>
    public enum ImportNoteKind { Fallback, Clamped, Skipped, Unknown }

    /// <summary>The older mods' config files Edge imports; SourceImport.FileName gives each one's file.</summary>
    public enum ImportSource { SecondaryAttacksConfig, SlopeCombatAssistanceConfig, KeepWeaponsAfterSwimConfig }

    /// <summary>Something a person should see: a source value that is not usable as written, or text that is not one of Edge's settings.
    /// The import continues with the fallback.</summary>
    public sealed class ImportNote
    {
        internal ImportNote(ImportNoteKind kind, string source, string text)
        {
            Kind = kind;
            Source = source;
            Text = text;
        }

        public ImportNoteKind Kind { get; }
        /// <summary>Which file and key the note is about, exactly as written there.</summary>
        public string Source { get; }
        public string Text { get; }

        /// <summary>
        /// Report uses this form, for example "Unknown General.Foo: not an Edge setting".
        /// </summary>
        public override string ToString() => Kind + " " + Source + ": " + Text;
    }

    /// <summary>
    /// Value already has the setting's own type (bool, float, int, string or an enum), or is the
    /// setting's default after a Fallback note.
    /// </summary>
    public sealed class ImportValue
    {
        internal ImportValue(string settingId, object value, string source)
        {
            SettingId = settingId;
            Value = value;
            Source = source;
        }

        public string SettingId { get; }
        public object Value { get; }
        /// <summary>Which source key this value came from.</summary>
        public string Source { get; }
    }

    /// <summary>The computed, inspectable result of a conversion. Nothing here touches the filesystem or the game.</summary>
    public sealed class ImportPlan
    {
        internal ImportPlan(ImportSource source, IReadOnlyList<ImportValue> values, IReadOnlyList<ImportNote> notes)
        {
            Source = source;
            Values = values;
            Notes = notes;
        }

        public ImportSource Source { get; }
        public IReadOnlyList<ImportValue> Values { get; }
        public IReadOnlyList<ImportNote> Notes { get; }

        /// <summary>The import report, one line per value and per note.</summary>
        public string Report()
        {
            // The report starts with the source's enum name, then lists values in the order Plan
            // added them, then the notes; a value line reads like "Set <id> = 0.5 (from 2 - Blood
            // Magic.<key>)".
            var lines = new List<string> { "Source: " + Source };
            lines.AddRange(Values.Select(v =>
                "Set " + v.SettingId + " = " + Format(v.Value) + " (from " + v.Source + ")"));
            lines.AddRange(Notes.Select(n => n.ToString()));
            // Lines are joined with "\n" only, and no newline follows the last line.
            return string.Join("\n", lines);
        }

        /// <summary>Invariant culture; never the machine's.</summary>
        internal static string Format(object value)
        {
            // "R" makes a float print back to the same value, and bool is written in lowercase
            // where bool.ToString would give "True". Anything else, including enums, goes through
            // Convert in invariant culture, and a null result becomes "".
            switch (value)
            {
                case float f: return f.ToString("R", CultureInfo.InvariantCulture);
                case bool b: return b ? "true" : "false";
                default: return Convert.ToString(value, CultureInfo.InvariantCulture) ?? "";
            }
        }
    }

    /// <summary>One key read from a config: its section, key and raw value in the source's own spelling.</summary>
    public readonly struct SourceEntry
    {
        public SourceEntry(string section, string key, string value)
        {
            Section = section;
            Key = key;
            Value = value;
        }

        public string Section { get; }
        public string Key { get; }
        public string Value { get; }
    }

    /// <summary>Reads a BepInEx config file into entries the converter can look up by "Section.Key". Pure: text in, entries out; null text is simply no entries.</summary>
    public static class SourceConfig
    {
        /// <summary>Values are kept verbatim; turning them into settings is the converter's business, and a value it cannot use is a note, not a parse error here.</summary>
        public static IReadOnlyList<SourceEntry> Parse(string text)
        {
            var entries = new List<SourceEntry>();
            string section = "";
            // Null text becomes one empty line and so gives no entries. Splitting is on '\n' only,
            // and the Trim below strips a trailing '\r', so CRLF files read the same.
            foreach (string raw in (text ?? "").Split('\n'))
            {
                string line = raw.Trim();
                // Blank lines and lines whose first non-space character is '#' are ignored.
                if (line.Length == 0 || line[0] == '#') continue;
                // A bracketed line sets the section for the keys after it, with inner spaces
                // trimmed, so "[ General ]" gives "General". Keys before any header get section
                // "".
                if (line[0] == '[' && line[line.Length - 1] == ']')
                {
                    section = line.Substring(1, line.Length - 2).Trim();
                    continue;
                }
                // The line splits at its first '=', so a value may itself contain '=' or be empty.
                // A line with no '=', or one that starts with '=', is dropped; "Height = 1.5"
                // gives key "Height" and value "1.5". Repeated keys are all kept, and Add decides
                // which one wins.
                int eq = line.IndexOf('=');
                if (eq <= 0) continue;
                string key = line.Substring(0, eq).Trim();
                if (key.Length == 0) continue;
                entries.Add(new SourceEntry(section, key, line.Substring(eq + 1).Trim()));
            }
            return entries;
        }
    }

    /// <summary>The migration sources and their tables.</summary>
    public static class SourceImport
    {
        private const string SaGeneral = "1 - General";
        /// <summary>
        /// The cheat key is built from the section constant so that the table entry and the
        /// authority check in Plan use the same string.
        /// </summary>
        private const string SaCheatKey = SaGeneral + ".Admin No Preset Cooldowns";

        /// <summary>The source's settings keys, which Edge renamed.</summary>
        private static readonly Dictionary<string, EdgeSetting> Sa = new Dictionary<string, EdgeSetting>(StringComparer.Ordinal)
        {
            ["1 - General.Quickstep Enabled"] = EdgeSettings.General.QuickstepEnabled,
            ["1 - General.Auto Equip Last Shield"] = EdgeSettings.Equipment.AutoEquipLastShield,
            [SaCheatKey] = EdgeSettings.Cheats.NoSecondaryCooldowns,
            ["2 - Blood Magic.Magic Summon Quality Preset"] = EdgeSettings.BloodMagic.SummonQualityPreset,
            ["2 - Blood Magic.Blood Magic Summon Lifetime Seconds"] = EdgeSettings.BloodMagic.SummonLifetimeSeconds,
            ["2 - Blood Magic.Blood Magic Summon Lifetime Multiplier At Skill 100"] = EdgeSettings.BloodMagic.LifetimeMultiplierAtSkill100,
            ["2 - Blood Magic.Blood Magic Health Cost Uses Max Health"] = EdgeSettings.BloodMagic.HealthCostUsesMaxHealth,
            ["2 - Blood Magic.Blood Magic Health Cost Skill Raise Factor"] = EdgeSettings.BloodMagic.HealthCostSkillRaiseFactor,
            ["3 - Ranged.One-Handed Elemental Weapon Preset"] = EdgeSettings.Ranged.OneHandedElementalPreset,
            ["3 - Ranged.Fireball Staff Preset"] = EdgeSettings.Ranged.FireballStaffPreset,
            ["3 - Ranged.Rapidfire Staff Preset"] = EdgeSettings.Ranged.RapidfireStaffPreset,
            ["3 - Ranged.Reload Staff Preset"] = EdgeSettings.Ranged.LightningStaffPreset,
            ["3 - Ranged.Bow Preset"] = EdgeSettings.Ranged.BowPreset,
            ["3 - Ranged.Crossbow Preset"] = EdgeSettings.Ranged.CrossbowPreset,
            ["3 - Ranged.Bomb Preset"] = EdgeSettings.Ranged.BombPreset,
            ["4 - UI.Secondary Cooldown HUD Enabled"] = EdgeSettings.Interface.CooldownHud,
            ["4 - UI.Secondary Attack Tooltips Enabled"] = EdgeSettings.Interface.SecondaryTooltips,
        };

        /// <summary>
        /// These keys are recognised but never imported. Plan checks this table before the key
        /// table, and each reason becomes the text of a Skipped note.
        /// </summary>
        private static readonly Dictionary<string, string> SaSkips = new Dictionary<string, string>(StringComparer.Ordinal)
        {
            ["1 - General.Lock Configuration"] = "dropped: Crucible always binds clients to the server's values",
            ["1 - General.Backstab Sneak Skill Raise Amount"] = "handed to Saga's converter (Sneak module)",
            ["1 - General.Sneak Visibility Skill Effect Factor"] = "handed to Saga's converter (Sneak module)",
            ["1 - General.Sneak Movement Speed Skill Factor"] = "handed to Saga's converter (Sneak module)",
            ["1 - General.Keep Crouching During Elemental Damage Over Time"] = "handed to Saga's converter (Sneak module)",
        };

        /// <summary>
        /// The slope source's keys. Once any of them yields a value, Plan also sets Slope.Mode to
        /// Fixed.
        /// </summary>
        private static readonly Dictionary<string, EdgeSetting> Sca = new Dictionary<string, EdgeSetting>(StringComparer.Ordinal)
        {
            ["General.Height"] = EdgeSettings.Slope.AttackHeight,
            ["General.Offset"] = EdgeSettings.Slope.AttackOffset,
        };

        /// <summary>
        /// The swim source's keys; Mode is read as an enum choice in Convert and RestoreDelay as a
        /// number.
        /// </summary>
        private static readonly Dictionary<string, EdgeSetting> Kwas = new Dictionary<string, EdgeSetting>(StringComparer.Ordinal)
        {
            ["General.Mode"] = EdgeSettings.Equipment.SwimMode,
            ["General.RestoreDelay"] = EdgeSettings.Equipment.RestoreDelay,
        };

        /// <summary>The file a migration source is read from; the name its config is given in BepInEx\config.</summary>
        public static string FileName(ImportSource source)
        {
            // An out-of-range source throws here, whereas Plan sends any source other than the
            // first two to the swim table.
            switch (source)
            {
                case ImportSource.SecondaryAttacksConfig: return "modmaker1.SecondaryAttacks.cfg";
                case ImportSource.SlopeCombatAssistanceConfig: return "modmaker2.mods.slopecombatassistance.cfg";
                case ImportSource.KeepWeaponsAfterSwimConfig: return "modmaker3.valheim.keepweaponsafterswim.cfg";
                default: throw new ArgumentException("Unknown source.", nameof(source));
            }
        }

        /// <summary>
        /// For each entry the order is: skip table, then key table, then the cheat gate, then Add.
        /// Null or empty text yields a plan with no values and no notes. Only when authority is
        /// true is the cheat key imported.
        /// </summary>
        public static ImportPlan Plan(ImportSource source, string text, bool authority)
        {
            var values = new List<ImportValue>();
            var notes = new List<ImportNote>();
            Dictionary<string, EdgeSetting> table;
            Dictionary<string, string> skips;
            switch (source)
            {
                case ImportSource.SecondaryAttacksConfig: table = Sa; skips = SaSkips; break;
                case ImportSource.SlopeCombatAssistanceConfig: table = Sca; skips = new Dictionary<string, string>(); break;
                // Sources without skips get a fresh empty skip table, and the default branch
                // catches every other source value.
                default: table = Kwas; skips = new Dictionary<string, string>(); break;
            }

            foreach (SourceEntry entry in SourceConfig.Parse(text))
            {
                // A key written before any section header becomes ".Key", which no table holds, so
                // it ends as an Unknown note.
                string full = entry.Section + "." + entry.Key;
                if (skips.TryGetValue(full, out string reason)) { notes.Add(new ImportNote(ImportNoteKind.Skipped, full, reason)); continue; }
                if (!table.TryGetValue(full, out EdgeSetting target))
                {
                    notes.Add(new ImportNote(ImportNoteKind.Unknown, full, "not an Edge setting"));
                    continue;
                }
                // The gate runs after the table lookup, so without authority the cheat value is
                // never parsed and cannot add a Fallback note.
                if (full == SaCheatKey && !authority)
                { notes.Add(new ImportNote(ImportNoteKind.Skipped, full, "a cheat is imported only from a single player or server file")); continue; }
                Add(target, entry.Value, full, values, notes);
            }

            // Mode is appended last, only for the slope source, and only when at least one slope
            // value was taken, even a defaulted one. It bypasses Add because Mode is not in the
            // slope table, so no earlier value can clash with it.
            if (source == ImportSource.SlopeCombatAssistanceConfig && values.Count > 0)
                values.Add(new ImportValue(EdgeSettings.Slope.Mode.Id, SlopeMode.Fixed, "Slope Combat Assistance behavior"));
            return new ImportPlan(source, values, notes);
        }

        private static void Add(EdgeSetting target, string text, string from,
                                List<ImportValue> values, List<ImportNote> notes)
        {
            // The first value for a setting wins. A later key for the same setting, such as a
            // repeated "General.Height", is not parsed and gets a Skipped note saying "merged into
            // <id> (first value kept)".
            if (values.Any(v => v.SettingId == target.Id))
            { notes.Add(new ImportNote(ImportNoteKind.Skipped, from, "merged into " + target.Id + " (first value kept)")); return; }
            values.Add(new ImportValue(target.Id, Convert(target, text, from, notes), from));
        }

        /// <summary>One source value, in Edge's settings, or the setting's default with a note. No parse step ever throws.</summary>
        private static object Convert(EdgeSetting target, string text, string from, List<ImportNote> notes)
        {
            // Notes the reason together with the formatted default, then returns the default
            // unchanged as the value to import.
            object Fallback(string why)
            {
                notes.Add(new ImportNote(ImportNoteKind.Fallback, from,
                    why + "; Edge default " + ImportPlan.Format(target.DefaultValue)));
                return target.DefaultValue;
            }

            // The setting's own NormalizeBoxed applies its range rules. If the result differs by
            // Equals, a Clamped note records both values; for example, if it turned 5 into 2, the
            // note reads "5 changed to 2".
            object Checked(object value)
            {
                object fixedUp = target.NormalizeBoxed(value);
                if (!Equals(fixedUp, value))
                    notes.Add(new ImportNote(ImportNoteKind.Clamped, from,
                        ImportPlan.Format(value) + " changed to " + ImportPlan.Format(fixedUp)));
                return fixedUp;
            }

            // The setting's generic type chooses the parser, and enum settings fall through to the
            // code after the switch. Bool accepts true, false, On or Off, ignoring case and
            // surrounding spaces, so "yes" falls back with the note unreadable "yes".
            switch (target)
            {
                case EdgeSetting<bool> _:
                    if (Eq(text, "true") || Eq(text, "On")) return true;
                    if (Eq(text, "false") || Eq(text, "Off")) return false;
                    return Fallback("unreadable \"" + text + "\"");
                // Invariant culture means "1,5" fails and falls back instead of reading as 1.5.
                // Text such as "NaN" or "Infinity" that parses to a non-finite float also falls
                // back.
                case EdgeSetting<float> _:
                    return float.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out float f)
                        && !float.IsNaN(f) && !float.IsInfinity(f)
                        ? Checked(f) : Fallback("unreadable \"" + text + "\"");
                // NumberStyles.Integer allows no decimal point or thousands separator, so "2.0"
                // and out-of-range numbers fall back.
                case EdgeSetting<int> _:
                    return int.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out int i)
                        ? Checked(i) : Fallback("unreadable \"" + text + "\"");
                case EdgeSetting<string> _:
                    // Strings are kept as the parser left them (already trimmed), changed only by
                    // normalization.
                    return Checked(text);
            }
            // An enum choice is matched with its spaces removed, ignoring case.
            string name = text.Replace(" ", "");
            // Spaces are removed and the text is compared to the setting's choices ignoring case;
            // if AutoRestore is a choice, "auto restore" becomes "autorestore" and parses to it. A
            // non-enum setting of any other type always ends in Fallback.
            if (target.ValueType.IsEnum && target.Choices.Any(c => Eq(c, name)))
                return Enum.Parse(target.ValueType, name, true);
            return Fallback("unknown value \"" + text + "\"");
        }

        /// <summary>
        /// Only the first argument is trimmed, since it is the source text, and a null first
        /// argument never matches.
        /// </summary>
        private static bool Eq(string a, string b) => string.Equals(a?.Trim(), b, StringComparison.OrdinalIgnoreCase);
    }

    /// <summary>One YAML rule file to copy under Edge's own name.</summary>
    public sealed class YamlCopy
    {
        internal YamlCopy(string from, string to, RuleFamily family)
        {
            From = from;
            To = to;
            Family = family;
        }

        /// <summary>Where it is read from, as the caller passed it in.</summary>
        public string From { get; }
        /// <summary>The file name of the copy: "Edge." + family + name.</summary>
        public string To { get; }
        public RuleFamily Family { get; }
    }

    /// <summary>The computed result of a YAML import. Nothing here touches the filesystem or the game.</summary>
    public sealed class YamlPlan
    {
        internal YamlPlan(IReadOnlyList<YamlCopy> copies, IReadOnlyList<ImportNote> notes)
        {
            Copies = copies;
            Notes = notes;
        }

        public IReadOnlyList<YamlCopy> Copies { get; }
        public IReadOnlyList<ImportNote> Notes { get; }
    }

    /// <summary>Turns SecondaryAttacks' yml rule sources into Edge's own ones: name only, never the content.</summary>
    public static class YamlImport
    {
        // SecondaryAttacks' own shape: SecondaryAttacks.<Family><name>.yml
        private static readonly Regex SourceName = new Regex(
            @"^SecondaryAttacks\.(" + nameof(RuleFamily.Ranged) + "|"
            + nameof(RuleFamily.Melee) + "|" + nameof(RuleFamily.BloodMagic) + @")(.*)\.yml$",
            RegexOptions.IgnoreCase | RegexOptions.CultureInvariant);

        /// <summary>Paths are names, never content.</summary>
        public static YamlPlan Plan(IEnumerable<string> paths)
        {
            // A null sequence throws, but null or blank entries inside it are skipped without a
            // note.
            if (paths == null) throw new ArgumentNullException(nameof(paths));
            var copies = new List<YamlCopy>();
            var notes = new List<ImportNote>();
            foreach (string path in paths)
            {
                if (string.IsNullOrWhiteSpace(path)) continue;
                // Only the file name is matched, so the folder does not matter, while From keeps
                // the full path as given.
                string file = Path.GetFileName(path);
                // Matching ignores case. Group 1 is the family and group 2 is whatever comes
                // before ".yml", possibly empty, so "<prefix>.RangedBows.yml" becomes
                // "Edge.RangedBows.yml".
                Match m = SourceName.Match(file);
                if (!m.Success)
                {
                    // Names that do not match are noted as Skipped. Names containing
                    // AnimationReferences get their own reason, because Edge writes that file
                    // itself.
                    string why = file.IndexOf("AnimationReferences", StringComparison.OrdinalIgnoreCase) >= 0
                        ? "Edge writes its own Edge.AnimationReferences.txt"
                        : "not a SecondaryAttacks rule file";
                    notes.Add(new ImportNote(ImportNoteKind.Skipped, path, why));
                    continue;
                }
                // The family is parsed ignoring case, so the copy's name uses the enum's own
                // spelling; "….melee.yml" becomes "Edge.Melee.yml", while group 2 keeps the
                // source's casing.
                RuleFamily family = (RuleFamily)Enum.Parse(typeof(RuleFamily), m.Groups[1].Value, true);
                copies.Add(new YamlCopy(path, "Edge." + family + m.Groups[2].Value + ".yml", family));
            }
            return new YamlPlan(copies, notes);
        }
    }
}
