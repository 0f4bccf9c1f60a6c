using System.Collections.Generic;

namespace ZalraRia.Edge.Secondaries.Adopted;

// Texts read by the plugin ahead of the parse, one per domain; a missing domain reads as empty.
internal sealed class SecondaryAttackYamlTexts
{
    private readonly IReadOnlyDictionary<SecondaryAttackYamlDomainId, string> texts;

    internal SecondaryAttackYamlTexts(IReadOnlyDictionary<SecondaryAttackYamlDomainId, string> texts) => this.texts = texts;

    /// <summary>
    /// A domain the plugin did not read yields an empty string, not null, so the parse always gets
    /// text.
    /// </summary>
    internal string Get(SecondaryAttackYamlDomainId id) =>
        texts.TryGetValue(id, out var value) ? value : "";
}
