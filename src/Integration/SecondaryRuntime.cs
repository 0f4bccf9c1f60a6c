using System;
using System.Collections.Generic;
using System.Linq;
using ZalraRia.Edge.Config;

namespace ZalraRia.Edge.Integration
{
    /// <summary>The Edge modules that can step aside for a source plugin.</summary>
    public enum EdgeModule { Secondaries, Quickstep, Slope, Equipment, LastShield, Archery }

    /// <summary>
    /// What Edge will do, given the modules installed beside it, as data (not strings) so the
    /// announcer and the tests can both use it. Built only from the installed sources and their
    /// switch state.
    /// </summary>
    public sealed class StepAsideDecision
    {
        private readonly Dictionary<EdgeModule, List<ModuleSource>> aside;

        internal StepAsideDecision(Dictionary<EdgeModule, List<ModuleSource>> aside)
        {
            this.aside = aside;
            // Notices are sorted by module so the order never depends on dictionary insertion; two
            // sources for one module read as "A and B".
            Notices = aside.OrderBy(p => p.Key).Select(p => new StepAsideNotice(p.Key,
                string.Join(" and ", p.Value.Select(s => s.Name)))).ToList();
        }

        public bool Any => aside.Count > 0;

        public bool SteppedAside(EdgeModule module) => aside.ContainsKey(module);

        /// <returns>The installed sources that step module <paramref name="module"/> aside; empty if
        /// none.</returns>
        public IReadOnlyList<ModuleSource> SourcesOf(EdgeModule module) =>
            aside.TryGetValue(module, out var s) ? s : (IReadOnlyList<ModuleSource>)Array.Empty<ModuleSource>();

        /// <summary>One line per stepped-aside module, in module order (deterministic across calls).</summary>
        public IReadOnlyList<StepAsideNotice> Notices { get; }
    }

    /// <summary>Which module steps aside when one of the modules it knows about is also installed, and by which
    /// source. Pure: the caller hands in the installed plugin set and the switch state.</summary>
    public static class ModuleStepAside
    {
        public static readonly ModuleSource SecondaryAttacks = new ModuleSource(
            "modmaker1.SecondaryAttacks", "SecondaryAttacks");
        public static readonly ModuleSource SlopeCombatAssistance = new ModuleSource(
            "modmaker2.mods.slopecombatassistance", "Slope Combat Assistance");
        public static readonly ModuleSource SlopeCombatFix = new ModuleSource(
            "modmaker2.mods.slopecombatfix", "Slope Combat Fix");
        public static readonly ModuleSource KeepWeaponsAfterSwim = new ModuleSource(
            "modmaker3.valheim.keepweaponsafterswim", "KeepWeaponsAfterSwim");
        public static readonly ModuleSource Quickstep = new ModuleSource(
            "modmaker4.Quickstep", "Quickstep");
        public static readonly ModuleSource ShieldMeBruh = new ModuleSource(
            "modmaker5.mods.shieldmebruh", "ShieldMeBruh");
        public static readonly ModuleSource BetterArchery = new ModuleSource(
            "modmaker6.mods.betterarchery", "BetterArchery");

        public static IReadOnlyList<ModuleSource> Sources { get; } = Array.AsReadOnly(new[]
        {
            SecondaryAttacks, SlopeCombatAssistance, SlopeCombatFix, KeepWeaponsAfterSwim,
            Quickstep, ShieldMeBruh, BetterArchery,
        });

        /// <param name="switches">The switch states; a null switch is Unknown and, like a value the
        /// operator has changed, assumes the foreign module acts.</param>
        public static StepAsideDecision Decide(IEnumerable<string> installedGuids, SourceSwitches switches)
        {
            if (installedGuids == null) throw new ArgumentNullException(nameof(installedGuids));
            SourceSwitches sw = switches ?? SourceSwitches.Unknown;
            // Null GUIDs are dropped, and matching is ordinal, so a GUID differing only in case
            // counts as not installed.
            var installed = new HashSet<string>(installedGuids.Where(g => g != null), StringComparer.Ordinal);
            var aside = new Dictionary<EdgeModule, List<ModuleSource>>();

            void When(ModuleSource source, EdgeModule module, bool acts)
            {
                // A source steps a module aside only when it is installed and its switch says it
                // acts.
                if (!acts || !installed.Contains(source.Guid)) return;
                if (!aside.TryGetValue(module, out List<ModuleSource> list)) aside[module] = list = new List<ModuleSource>();
                list.Add(source);
            }

            When(SecondaryAttacks, EdgeModule.Secondaries, true);
            // Only an explicit false keeps Edge's module; null (Unknown) counts as acting, so Edge
            // steps aside when unsure.
            When(SecondaryAttacks, EdgeModule.Quickstep, sw.SaQuickstep != false);
            When(SecondaryAttacks, EdgeModule.LastShield, sw.SaLastShield != false);
            When(SlopeCombatAssistance, EdgeModule.Slope, true);
            // Both slope sources may land on the same module; the notice then names both, in this
            // call order.
            When(SlopeCombatFix, EdgeModule.Slope, true);
            When(KeepWeaponsAfterSwim, EdgeModule.Equipment, sw.KwasActive != false);
            When(Quickstep, EdgeModule.Quickstep, true);
            When(ShieldMeBruh, EdgeModule.LastShield, true);
            When(BetterArchery, EdgeModule.Archery, true);

            return new StepAsideDecision(aside);
        }
    }
}
