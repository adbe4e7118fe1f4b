/*
 * Research metadata: each entry gives a name, description, the props it unlocks and access-level
 * labels, keyed by research id.
 */
using System.Collections.Generic;

public class ResearchInfo {
    public string name;

    public string description;

    public List<PropPrototypeId> unlockedProps = new List<PropPrototypeId>();

    public List<string> accessLevels = new List<string>();
}

/// <summary>
/// Only irrigation has an entry, so code looking up none must handle a missing key.
/// </summary>
public static class Constants {
    /// <summary>
    /// The built-in research entries.
    /// </summary>
    public static readonly Dictionary<ResearchId, ResearchInfo> researchDescriptions = new Dictionary<ResearchId, ResearchInfo> {
        [ResearchId.irrigation] = new ResearchInfo {
            name = "Irrigation",
            description = "Channels water to the fields.",
            unlockedProps = { PropPrototypeId.farm },
            accessLevels = { "Tier 2" },
        },
    };
}
