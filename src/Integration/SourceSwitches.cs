using System.Linq;
using ZalraRia.Edge.Conversion;

namespace ZalraRia.Edge.Integration;

// Source switches Edge must not double. A switch stays unknown (null) when its source config text is not given.
public sealed class SourceSwitches
{
    /// <summary>
    /// Each call returns a fresh instance with all three switches null, so callers may mutate it.
    /// </summary>
    public static SourceSwitches Unknown => new();

    public bool? SaQuickstep { get; set; }

    public bool? SaLastShield { get; set; }

    public bool? KwasActive { get; set; }

    public static SourceSwitches Read(string? secondaryAttacksConfig, string? keepWeaponsConfig)
    {
        var s = new SourceSwitches();
        if (secondaryAttacksConfig is not null)
        {
            var cfg = SourceConfig.Parse(secondaryAttacksConfig);

            // A missing key counts as on. Only a case-insensitive "Off" or "false" turns a switch
            // off, as the import reads them, so any other value reads as on.
            bool On(string key)
            {
                // Matched only in the "1 - General" section; the same key elsewhere is ignored.
                var e = cfg.FirstOrDefault(e => e.Section == "1 - General" && e.Key == key);
                // The default entry has a null Key; that is how "not found" is detected.
                return e.Key is null || !(string.Equals(e.Value, "Off", System.StringComparison.OrdinalIgnoreCase)
                    || string.Equals(e.Value, "false", System.StringComparison.OrdinalIgnoreCase));
            }

            s.SaQuickstep = On("Quickstep Enabled");
            s.SaLastShield = On("Auto Equip Last Shield");
        }

        // The keep-weapons config is read independently; the section name here is plain "General".
        if (keepWeaponsConfig is not null)
        {
            var e = SourceConfig.Parse(keepWeaponsConfig)
                .FirstOrDefault(e => e.Section == "General" && e.Key == "Mode");
            // Absent or not "Off" means the source mode is active; a mode is never "false".
            s.KwasActive = e.Key is null || !string.Equals(e.Value, "Off", System.StringComparison.OrdinalIgnoreCase);
        }

        return s;
    }
}
