/*
 * Builds a tooltip that names a prop, part or crafter and lists inventory items with amounts. For
 * a plain prop, the items are its craft cost plus the item of each upgrade slot whose upgrade flag
 * is set. For a collectable, the item is the one it gives. For a part, it is the item the part
 * yields. For a slot crafter, the prop's own items come first, followed by recipe items counted
 * across its slots. Each public factory gathers a list of (item id, amount) pairs and hands it to
 * Build, which lays out one row per pair in list order.
 */
using System.Collections.Generic;
using UnityEngine.UIElements;

public class PropRefundTooltip : TooltipElement {
    /// <summary>
    /// Private, so instances come only from the static factories, and each of those goes through
    /// Build.
    /// </summary>
    private PropRefundTooltip() {
    }

    public static unsafe PropRefundTooltip Create(PropHandle propHandle) {
        // The name and subtitle come from the prototype indexed by the prototypeId read through
        // the handle's raw pointer, so the handle has to point at a live prop.
        PropPrototype prototype = PropPrototypes.instance[propHandle.p->prototypeId];
        return Build(prototype.name, prototype.descriptiveType, GetPropRefundItems(propHandle));
    }

    public static unsafe PropRefundTooltip CreateForCollectable(PropHandle propHandle) {
        PropPrototype prototype = PropPrototypes.instance[propHandle.p->prototypeId];
        return Build(prototype.name, prototype.descriptiveType, GetCollectableItems(propHandle));
    }

    /// <summary>
    /// Needs no prop handle, so the subtitle is the fixed text "PART". If obtainedItem is none, the
    /// list stays empty and the tooltip shows only its heading row.
    /// </summary>
    public static PropRefundTooltip CreateForPart(string partName, CollectablePartData data) {
        var items = new List<(InventoryItemPrototypeId, int)>();
        if (data.obtainedItem != InventoryItemPrototypeId.none) {
            items.Add((data.obtainedItem, data.obtainedAmount));
        }
        return Build(partName, "PART", items);
    }

    public static unsafe PropRefundTooltip CreateForSlotCrafter(PropHandle propHandle) {
        PropPrototype prototype = PropPrototypes.instance[propHandle.p->prototypeId];
        // The refund items are listed before the crafter items. Pairs with the same item id are
        // not merged, so one item can appear in two separate rows.
        var items = GetPropRefundItems(propHandle);
        items.AddRange(GetSlotCrafterItems(propHandle));
        return Build(prototype.name, prototype.descriptiveType, items);
    }

    /// <summary>
    /// The subtitle is upper-cased here, so callers may pass any case. Each pair becomes a row
    /// holding the item's prototype name and its amount formatted as, for example, "3x" for an
    /// amount of 3. An empty list yields only the heading row.
    /// </summary>
    private static PropRefundTooltip Build(string name, string subtitle, List<(InventoryItemPrototypeId, int)> items) {
        var tooltip = new PropRefundTooltip();
        tooltip.AddToClassList("refund-info");

        var headingRow = new VisualElement();
        headingRow.AddToClassList("tooltip-heading-row");
        var heading = new Label(name) { name = "heading" };
        heading.AddToClassList("hudtext-large");
        headingRow.Add(heading);
        var subtitleLabel = new Label(subtitle.ToUpper());
        subtitleLabel.AddToClassList("tooltip-subtitle");
        headingRow.Add(subtitleLabel);
        tooltip.Add(headingRow);

        foreach (var (itemId, amount) in items) {
            var row = new VisualElement();
            row.AddToClassList("refund-item-row");
            var itemName = new Label(InventoryItemPrototypes.instance[itemId].name);
            itemName.AddToClassList("refund-item-name");
            row.Add(itemName);
            var itemAmount = new Label(string.Format("{0}x", amount));
            itemAmount.AddToClassList("refund-item-amount");
            row.Add(itemAmount);
            tooltip.Add(row);
        }
        return tooltip;
    }

    private static unsafe List<(InventoryItemPrototypeId, int)> GetPropRefundItems(PropHandle propHandle) {
        PropPrototype prototype = PropPrototypes.instance[propHandle.p->prototypeId];
        var items = new List<(InventoryItemPrototypeId, int)>();
        // The test is on the amount rather than the item id, so a zero or negative craft cost adds
        // no row.
        if (prototype.craftCost > 0) {
            items.Add((prototype.craftCostItemId, prototype.craftCost));
        }
        foreach (UpgradeSlotPrototype slot in prototype.upgradeSlots) {
            // A slot counts only if it names an item and the prop's upgrade flag for that slot's
            // group is set. When it counts, its full itemQuantity is added as a separate row.
            if (slot.itemType != InventoryItemPrototypeId.none && propHandle.p->getUpgraded(slot.group)) {
                items.Add((slot.itemType, slot.itemQuantity));
            }
        }
        return items;
    }

    private static unsafe List<(InventoryItemPrototypeId, int)> GetCollectableItems(PropHandle propHandle) {
        var items = new List<(InventoryItemPrototypeId, int)>();
        InventoryItemPrototypeId givenItem = propHandle.p->data.collectable.givenItem;
        if (givenItem != InventoryItemPrototypeId.none) {
            items.Add((givenItem, propHandle.p->data.collectable.amount));
        }
        return items;
    }

    private static unsafe List<(InventoryItemPrototypeId, int)> GetSlotCrafterItems(PropHandle propHandle) {
        var items = new List<(InventoryItemPrototypeId, int)>();
        SlotCrafterRecipe recipe = SlotCrafterBehavior.GetCurrentRecipe(propHandle);
        // With no current recipe, the crafter adds nothing, and the tooltip shows only the refund
        // items.
        if (recipe == null) {
            return items;
        }
        int inputCount = 0;
        int outputCount = 0;
        // Input and output flags are counted independently for each slot, so a single slot can add
        // to both counts.
        for (int slot = 0; slot < propHandle.p->data.slotCrafter.slotCount; slot++) {
            if (propHandle.p->data.slotCrafter.getInput(slot)) {
                inputCount++;
            }
            if (propHandle.p->data.slotCrafter.getOutput(slot)) {
                outputCount++;
            }
        }
        // The amount scales by the number of flagged slots. For example, 3 input slots with an
        // inputAmount of 2 give one row of inputId showing "6x". A recipe side whose id is none is
        // skipped even when slots are flagged.
        if (inputCount > 0 && recipe.inputId != InventoryItemPrototypeId.none) {
            items.Add((recipe.inputId, inputCount * recipe.inputAmount));
        }
        if (outputCount > 0 && recipe.outputId != InventoryItemPrototypeId.none) {
            items.Add((recipe.outputId, outputCount * recipe.outputAmount));
        }
        return items;
    }
}
