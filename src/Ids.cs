/// <summary>
/// Keys for the prop, item, research and fluid tables; each enum's first member, 0, is its default.
/// </summary>
public enum PropPrototypeId {
    none,
    farm,
    researchNode,
    crate,
    crafter
}

public enum InventoryItemPrototypeId {
    none,
    scrap,
    gear,
    seed
}

public enum ResearchId {
    none,
    irrigation
}

public enum FluidPrototypeId {
    none,
    water,
    nutrient
}

public enum ConnectionPointType {
    None,
    Input,
    Output
}
