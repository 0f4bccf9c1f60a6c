/*
 * Names the adopted YAML files and builds a domain record from an id.
 */
namespace ZalraRia.Edge.Secondaries.Adopted;

// The three adopted YAML file names.
internal static class SecondaryAttackYamlDomainRegistry
{
    internal const string RangedYamlFileName = "Edge.Ranged.yml";

    internal const string MeleeYamlFileName = "Edge.Melee.yml";

    internal const string BloodMagicYamlFileName = "Edge.BloodMagic.yml";

    /// <summary>
    /// Get(BloodMagic) yields "Edge.BloodMagic.yml", matching its constant; each call makes a new
    /// record.
    /// </summary>
    internal static SecondaryAttackYamlDomain Get(SecondaryAttackYamlDomainId id) =>
        new(id, "Edge." + id.ToString() + ".yml");
}
