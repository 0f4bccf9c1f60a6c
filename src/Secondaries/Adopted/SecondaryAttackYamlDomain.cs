namespace ZalraRia.Edge.Secondaries.Adopted;

// One adopted YAML file. The name is computed so an enum value can never orphan a separately listed file name.
internal sealed class SecondaryAttackYamlDomain
{
    internal SecondaryAttackYamlDomain(
        SecondaryAttackYamlDomainId id,
        string name
    )
    {
        Id = id;
        // Stored as given; the registry is what builds it from the id.
        FileName = name;
    }

    internal SecondaryAttackYamlDomainId Id { get; }

    internal string FileName { get; }
}

// The adopted YAML domains; each name builds its file name in the registry.
internal enum SecondaryAttackYamlDomainId
{
    Ranged,

    Melee,

    BloodMagic,
}
