/*
 * Item definitions: a static table giving each item id a name and description, and a struct
 * pairing a part's item with an amount.
 */
using System.Collections.Generic;

public class InventoryItemPrototype {
    public string name;

    public string description;
}

/// <summary>
/// The built-in items.
/// </summary>
public static class InventoryItemPrototypes {
    /// <summary>
    /// Only scrap, gear and seed have entries, so indexing with none throws KeyNotFoundException.
    /// </summary>
    public static readonly Dictionary<InventoryItemPrototypeId, InventoryItemPrototype> instance = new Dictionary<InventoryItemPrototypeId, InventoryItemPrototype> {
        [InventoryItemPrototypeId.scrap] = new InventoryItemPrototype { name = "Scrap", description = "Salvaged metal that everything is built from." },
        [InventoryItemPrototypeId.gear] = new InventoryItemPrototype { name = "Gear", description = "A machined part that upgrades are made of." },
        [InventoryItemPrototypeId.seed] = new InventoryItemPrototype { name = "Seed", description = "A substrate for research." },
    };
}

/// <summary>
/// What a part yields when collected.
/// </summary>
public struct CollectablePartData {
    public InventoryItemPrototypeId obtainedItem;

    public int obtainedAmount;
}
