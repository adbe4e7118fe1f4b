/// <summary>
/// A placed prop in the world's memory; the world builds it from its prototype.
/// </summary>
public unsafe struct Prop {
    public PropPrototypeId prototypeId;

    /// <summary>
    /// One bit per upgrade group, set while that group is upgraded.
    /// </summary>
    public uint upgradeBits;

    public Node* nodes;

    public PropData data;

    public bool getUpgraded(int group) {
        return (upgradeBits & (1u << group)) != 0;
    }

    public NodeHandle getNode(int index) {
        return new NodeHandle { p = nodes + index };
    }
}

public unsafe struct PropHandle {
    public Prop* p;
}

public struct PropData {
    public CollectableData collectable;

    public SlotCrafterData slotCrafter;
}

public struct CollectableData {
    public InventoryItemPrototypeId givenItem;

    public int amount;
}

public struct SlotCrafterData {
    public int slotCount;

    /// <summary>
    /// One bit per slot, set while that slot holds a recipe batch.
    /// </summary>
    public uint inputBits;

    public uint outputBits;

    /// <summary>
    /// Index into the prototype's recipes; below 0 while the crafter runs none.
    /// </summary>
    public int recipeIndex;

    public bool getInput(int slot) {
        return (inputBits & (1u << slot)) != 0;
    }

    public bool getOutput(int slot) {
        return (outputBits & (1u << slot)) != 0;
    }
}

public unsafe struct NodeHandle {
    public Node* p;
}

/// <summary>
/// A fluid node: its connection points, and whether the fluid network currently satisfies it.
/// </summary>
public unsafe struct Node {
    public int connectionPointCount;

    public ConnectionPoint* connectionPoints;

    public bool satisfied;

    public ConnectionPoint* getConnectionPoint(int index) {
        return connectionPoints + index;
    }
}

public unsafe struct ConnectionPoint {
    public ConnectionPointType connectionType;

    /// <summary>
    /// The only fluid this point takes; none for a free-form point.
    /// </summary>
    public FluidPrototypeId staticItemType;

    public FluidPrototypeId currentItemType;

    /// <summary>
    /// The linked point, or null while unconnected.
    /// </summary>
    public ConnectionPoint* connectedTo;
}
