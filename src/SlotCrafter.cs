public class SlotCrafterRecipe {
    public InventoryItemPrototypeId inputId;

    public int inputAmount;

    public InventoryItemPrototypeId outputId;

    public int outputAmount;

    public FluidPrototypeId requiredFluid;

    /// <summary>
    /// In frames, at 60 a second.
    /// </summary>
    public int craftTime;
}

public static class SlotCrafterBehavior {
    /// <summary>
    /// The recipe the crafter runs, from its prototype's recipes, or null when it runs none.
    /// </summary>
    public static unsafe SlotCrafterRecipe GetCurrentRecipe(PropHandle propHandle) {
        int index = propHandle.p->data.slotCrafter.recipeIndex;
        return index < 0 ? null : PropPrototypes.instance[propHandle.p->prototypeId].recipes[index];
    }
}
