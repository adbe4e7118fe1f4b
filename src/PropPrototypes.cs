/*
 * Built-in prop definitions: names, craft costs, upgrade slots, fluid nodes and crafter recipes,
 * all in a static table keyed by prop id. World.createProp reads a prototype's node and connection
 * lists to lay out a prop's nodes and points, so list order becomes the indexes used by getNode
 * and getConnectionPoint. Upgrade slots pair a list position with a group bit in Prop.upgradeBits
 * and may require items, a fed node or research.
 */
using System.Collections.Generic;

/// <summary>
/// craftCost and craftCostItemId together give the refund's first row, such as 20 Scrap for the
/// farm; a prop left at cost 0 shows no cost.
/// </summary>
public class PropPrototype {
    public string name;

    public string descriptiveType;

    public string description;

    public int craftCost;

    public InventoryItemPrototypeId craftCostItemId;

    /// <summary>
    /// A slot's position in this list is the index the upgrade tooltips take, while its group picks
    /// the bit in upgradeBits; the built-ins keep the two equal.
    /// </summary>
    public List<UpgradeSlotPrototype> upgradeSlots = new List<UpgradeSlotPrototype>();

    /// <summary>
    /// One Node per entry, in order, is allocated by createProp.
    /// </summary>
    public List<NodePrototype> nodes = new List<NodePrototype>();

    /// <summary>
    /// What a slot crafter can run.
    /// </summary>
    public List<SlotCrafterRecipe> recipes = new List<SlotCrafterRecipe>();
}

public class UpgradeSlotPrototype {
    /// <summary>
    /// Left at none with quantity 0, as for Sprinklers, the slot needs no item and its upgrade adds
    /// no refund row.
    /// </summary>
    public InventoryItemPrototypeId itemType;

    public int itemQuantity;

    /// <summary>
    /// Used as a shift count on a uint, which C# masks to five bits, so groups must stay in 0 to 31
    /// or they alias lower bits.
    /// </summary>
    public int group;

    public string upgradeName;

    public string desc;

    /// <summary>
    /// The prop's node that must be fed for this upgrade; below 0 when it needs none.
    /// </summary>
    public int nodeIndex = -1;

    /// <summary>
    /// None means no research gate; the Sprinklers slot needs irrigation.
    /// </summary>
    public ResearchId researchId;
}

public class NodePrototype {
    public List<ConnectionPointPrototype> connections = new List<ConnectionPointPrototype>();
}

public class ConnectionPointPrototype {
    /// <summary>
    /// Copied into the prop's ConnectionPoint by createProp; currentItemType and connectedTo start
    /// zeroed.
    /// </summary>
    public FluidPrototypeId staticItemType;

    public ConnectionPointType connectionType;
}

/// <summary>
/// The built-in props.
/// </summary>
public static class PropPrototypes {
    /// <summary>
    /// createProp indexes this table, so a prop id without an entry, such as none, throws
    /// KeyNotFoundException.
    /// </summary>
    public static readonly Dictionary<PropPrototypeId, PropPrototype> instance = new Dictionary<PropPrototypeId, PropPrototype> {
        [PropPrototypeId.farm] = new PropPrototype {
            name = "Farm",
            descriptiveType = "Structure",
            description = "Grows crops from water.",
            craftCost = 20,
            craftCostItemId = InventoryItemPrototypeId.scrap,
            upgradeSlots = {
                new UpgradeSlotPrototype { group = 0, upgradeName = "Gearbox", desc = "Speeds up the harvest.", itemType = InventoryItemPrototypeId.gear, itemQuantity = 3 },
                new UpgradeSlotPrototype { group = 1, upgradeName = "Feeder", desc = "Feeds nutrients to the crops.", itemType = InventoryItemPrototypeId.gear, itemQuantity = 1, nodeIndex = 1 },
                new UpgradeSlotPrototype { group = 2, upgradeName = "Sprinklers", desc = "Waters every row at once.", researchId = ResearchId.irrigation },
            },
            nodes = {
                new NodePrototype {
                    // Points 0 and 1 are water inputs and point 2 the water output that Program
                    // links to the other props.
                    connections = {
                        new ConnectionPointPrototype { staticItemType = FluidPrototypeId.water, connectionType = ConnectionPointType.Input },
                        new ConnectionPointPrototype { staticItemType = FluidPrototypeId.water, connectionType = ConnectionPointType.Input },
                        new ConnectionPointPrototype { staticItemType = FluidPrototypeId.water, connectionType = ConnectionPointType.Output },
                    },
                },
                new NodePrototype {
                    connections = {
                        new ConnectionPointPrototype { staticItemType = FluidPrototypeId.nutrient, connectionType = ConnectionPointType.Input },
                    },
                },
            },
        },
        [PropPrototypeId.researchNode] = new PropPrototype {
            name = "Research Station",
            descriptiveType = "Research",
            description = "Studies a substrate fed with water and nutrients.",
            craftCostItemId = InventoryItemPrototypeId.scrap,
            upgradeSlots = {
                new UpgradeSlotPrototype { group = 0, upgradeName = "Substrate", itemType = InventoryItemPrototypeId.seed, itemQuantity = 1 },
            },
            nodes = {
                new NodePrototype {
                    // Point 0 takes water and point 1 nutrient, which is the order the research
                    // tooltip lists them in.
                    connections = {
                        new ConnectionPointPrototype { staticItemType = FluidPrototypeId.water, connectionType = ConnectionPointType.Input },
                        new ConnectionPointPrototype { staticItemType = FluidPrototypeId.nutrient, connectionType = ConnectionPointType.Input },
                    },
                },
            },
        },
        [PropPrototypeId.crate] = new PropPrototype {
            name = "Supply Crate",
            descriptiveType = "Collectable",
            craftCostItemId = InventoryItemPrototypeId.scrap,
        },
        [PropPrototypeId.crafter] = new PropPrototype {
            name = "Workbench",
            descriptiveType = "Crafter",
            craftCost = 10,
            craftCostItemId = InventoryItemPrototypeId.scrap,
            recipes = {
                new SlotCrafterRecipe { inputId = InventoryItemPrototypeId.scrap, inputAmount = 2, outputId = InventoryItemPrototypeId.gear, outputAmount = 1, requiredFluid = FluidPrototypeId.water, craftTime = 90 },
            },
        },
    };
}
