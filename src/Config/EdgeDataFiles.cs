using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace ZalraRia.Edge.Config;

/// <summary>
/// The rule families. The order matters to EdgeDataFiles.Classify: the first family whose stem prefixes a name wins.
/// </summary>
public enum RuleFamily { Ranged, Melee, BloodMagic }

/// <summary>
/// The rule files: one per family (Edge.Ranged.yml, Edge.Melee.yml, Edge.BloodMagic.yml) plus any suffix layers of
/// those names, their local order, and the setting each family's rules are synced in.
/// </summary>
public static class EdgeDataFiles
{
    public const string Extension = ".yml";

    /// <summary>The shipped name of a family's rule file, such as Edge.Melee.yml.</summary>
    public static string BaseName(RuleFamily family) => Stem(family) + Extension;

    /// <summary>
    /// Which family a config file belongs to, or null for a file that is not a rule file: the shipped names and any
    /// suffix layers of that file (Edge.Ranged.Local.yml), matched on case-insensitive prefixes.
    /// </summary>
    public static RuleFamily? Classify(string path)
    {
        // A null path reads as an empty name, which fails the extension test and yields null
        // instead of throwing.
        string name = Path.GetFileName(path ?? "");
        if (!name.EndsWith(Extension, StringComparison.OrdinalIgnoreCase)) return null;

        // The first family whose stem prefixes the name wins. A stem that prefixes another stem
        // would take that family's files, so the enum order matters.
        foreach (RuleFamily family in Enum.GetValues(typeof(RuleFamily)))
        {
            // This is a plain prefix match, so Edge.MeleeExtra.yml also counts as Melee.
            // Edge.AnimationReferences.txt is left out only because of its extension.
            if (name.StartsWith(Stem(family), StringComparison.OrdinalIgnoreCase)) return family;
        }
        return null;
    }

    /// <summary>
    /// Orders the distinct copies of one family's rule file: copies with the shipped base name first, then the rest,
    /// each group by binary ordinal file name. Paths of other families are ignored; ties keep their input order.
    /// </summary>
    public static IReadOnlyList<string> Layers(RuleFamily family, IEnumerable<string> paths)
    {
        if (paths == null) throw new ArgumentNullException(nameof(paths));
        // Duplicates are removed with ordinal, case-sensitive comparison, so paths that differ
        // only in case both stay.
        var set = paths.Where(p => Classify(p) == family).Distinct(StringComparer.Ordinal).ToList();
        string baseName = BaseName(family);
        // The base-name test ignores case, but the sort below is case-sensitive ordinal. For
        // example, Edge.Melee.B.yml comes before Edge.Melee.a.yml.
        return set.OrderBy(p => string.Equals(Path.GetFileName(p), baseName, StringComparison.OrdinalIgnoreCase) ? 0 : 1)
                  .ThenBy(p => Path.GetFileName(p), StringComparer.Ordinal)
                  .ToList();
    }

    /// <summary>
    /// The sync carrier setting a family's rule file travels in: Data.RangedRules, Data.MeleeRules,
    /// Data.BloodMagicRules.
    /// </summary>
    public static EdgeSetting<string> Carrier(RuleFamily family) => family switch
    {
        RuleFamily.Ranged => EdgeSettings.Data.RangedRules,
        RuleFamily.Melee => EdgeSettings.Data.MeleeRules,
        RuleFamily.BloodMagic => EdgeSettings.Data.BloodMagicRules,
        _ => throw new ArgumentException("Unknown family.", nameof(family)),
    };

    // A document prefixed "Edge." that names something other than a family.
    public const string AnimationReferences = "Edge.AnimationReferences.txt";

    /// <summary>
    /// Uses the enum member name, so renaming a RuleFamily member renames its rule files and
    /// changes which files Classify accepts.
    /// </summary>
    private static string Stem(RuleFamily family) => "Edge." + family;
}
