/*
 * Builds a farm, research station, supply crate and workbench, prints each tooltip and the upgrade
 * row as an indented element tree, then changes inventory, research, upgrade bits and fluid links
 * and prints the same panels again. The research, tech, upgrade and workshop panels and the
 * upgrade row from the first pass are kept and refreshed through their Update methods or setters
 * rather than rebuilt. Prop state is written directly through the handles' raw pointers between
 * the two passes.
 */
using System;
using UnityEngine.UIElements;

/// <summary>
/// Does Unity's part and the rest of the game's: sets up a world of built-in props, shows every
/// panel as a printed element tree, changes the world and shows the updated panels.
/// </summary>
public static unsafe class Program {
    public static void Main() {
        var world = new World();
        // Registers the world in the static PiperMain.p before any prop or panel is made.
        PiperMain.p = new PiperMain { game = new Game { world = world } };
        PropHandle farm = world.createProp(PropPrototypeId.farm);
        // Bit 0 is upgrade group 0, the farm's Gearbox slot, so getUpgraded(0) is true and groups
        // 1 and 2 stay off.
        farm.p->upgradeBits = 1u << 0;
        PropHandle station = world.createProp(PropPrototypeId.researchNode);
        PropHandle crate = world.createProp(PropPrototypeId.crate);
        crate.p->data.collectable.givenItem = InventoryItemPrototypeId.seed;
        crate.p->data.collectable.amount = 2;
        PropHandle crafter = world.createProp(PropPrototypeId.crafter);
        // Slot count 3 covers bits 0 to 2; recipe 0 is the workbench's only recipe (2 scrap to 1
        // gear with water); inputBits 0b011 marks slots 0 and 1 and outputBits 0b100 marks slot 2.
        crafter.p->data.slotCrafter.slotCount = 3;
        crafter.p->data.slotCrafter.recipeIndex = 0;
        crafter.p->data.slotCrafter.inputBits = 0b011;
        crafter.p->data.slotCrafter.outputBits = 0b100;
        world.data.inventory.counts[InventoryItemPrototypeId.scrap] = 5;

        Show("PropTooltip", PropTooltip.Create(farm, true, true));
        Show("PropRefundTooltip", PropRefundTooltip.Create(farm));
        Show("PropRefundTooltip, collectable", PropRefundTooltip.CreateForCollectable(crate));
        var part = new CollectablePartData { obtainedItem = InventoryItemPrototypeId.scrap, obtainedAmount = 2 };
        // The heading is the gear item's name, "Gear", while the part yields 2 scrap.
        Show("PropRefundTooltip, part", PropRefundTooltip.CreateForPart(InventoryItemPrototypes.instance[InventoryItemPrototypeId.gear].name, part));
        Show("PropRefundTooltip, slot crafter", PropRefundTooltip.CreateForSlotCrafter(crafter));
        // recipeIndex is 0 here, so this gets the workbench recipe rather than null.
        Show("RecipeTooltip", RecipeTooltip.Create(SlotCrafterBehavior.GetCurrentRecipe(crafter)));

        var research = ResearchTooltip.Create(ResearchId.irrigation, station);
        Show("ResearchTooltip", research);
        var tech = TechInfoTooltip.Create(ResearchId.irrigation);
        Show("TechInfoTooltip", tech);
        // The farm has three upgrade slots, so three tooltips for slots 0, 1 and 2; the array
        // keeps them for the second pass.
        var farmSlots = PropPrototypes.instance[PropPrototypeId.farm].upgradeSlots;
        var upgrades = new UpgradeTooltip[farmSlots.Count];
        for (int i = 0; i < upgrades.Length; i++) {
            upgrades[i] = UpgradeTooltip.Create(farm, i);
            Show("UpgradeTooltip, slot " + i, upgrades[i]);
        }

        // Slot 1 is the Feeder, whose nodeIndex 1 points at the farm's nutrient input node.
        UpgradeSlotPrototype feeder = farmSlots[1];
        UpgradeStatusElement row = new UpgradeStatusElement.UxmlFactory().Create();
        row.upgradeName = feeder.upgradeName;
        row.itemName = InventoryItemPrototypes.instance[feeder.itemType].name;
        row.upgradeDesc = feeder.desc;
        // Group 1 is not set in upgradeBits (only bit 0 is), so the row starts inactive.
        row.SetActive(farm.p->getUpgraded(feeder.group));
        row.SetNodeRequired(feeder.nodeIndex >= 0);
        Show("UpgradeStatusElement", row);

        var workshop = WorkshopTooltip.Create(PropPrototypeId.farm);
        workshop.Update(PropPrototypeId.farm, ResearchId.irrigation);
        Show("WorkshopTooltip", workshop);

        Console.WriteLine("######## The world changes: items added, research unlocked, the substrate upgraded, fluid connected ########");
        // The += reads the existing scrap entry set earlier (5), giving 25; reading a missing key
        // through this indexer would throw.
        world.data.inventory.counts[InventoryItemPrototypeId.scrap] += 20;
        // Three gears match the Gearbox slot's itemQuantity of 3.
        world.data.inventory.counts[InventoryItemPrototypeId.gear] = 3;
        world.data.researchData.unlocked.Add(ResearchId.irrigation);
        // Sets the station's group 0, its Substrate slot.
        station.p->upgradeBits |= 1u << 0;
        // Point 2 of the farm's node 0 is its water output in the farm prototype.
        ConnectionPoint* farmOutput = farm.p->getNode(0).p->getConnectionPoint(2);
        farmOutput->currentItemType = FluidPrototypeId.water;
        // The station's point 0 takes water, so this link carries its own fluid; point 1, the
        // nutrient input, stays unconnected.
        station.p->getNode(0).p->getConnectionPoint(0)->connectedTo = farmOutput;
        // The Feeder node's only point takes nutrient but is linked to a water output, and the
        // node's satisfied flag stays false.
        farm.p->getNode(feeder.nodeIndex).p->getConnectionPoint(0)->connectedTo = farmOutput;

        research.Update(ResearchId.irrigation, station);
        Show("ResearchTooltip", research);
        tech.Update();
        Show("TechInfoTooltip", tech);
        for (int i = 0; i < upgrades.Length; i++) {
            upgrades[i].Update(farm, i);
            Show("UpgradeTooltip, slot " + i, upgrades[i]);
        }
        // Copies the title, status and correctness of slot 1's fluid need onto the row, so the row
        // repeats what the upgrade tooltip computed.
        StatusElement fluidNeed = upgrades[1].Q<StatusElement>("upgradeFluidNeed");
        row.SetNodeStatus(fluidNeed.title, fluidNeed.status, fluidNeed.ClassListContains("status-correct"));
        Show("UpgradeStatusElement", row);
        workshop.Update(PropPrototypeId.farm, ResearchId.irrigation);
        Show("WorkshopTooltip", workshop);
    }

    private static void Show(string title, VisualElement panel) {
        Console.WriteLine("== " + title + " ==");
        Print(panel, "");
        Console.WriteLine();
    }

    /// <summary>
    /// Prints depth first, two more spaces per level, as type, #name, .classes, quoted label text
    /// and "(hidden)" for display None.
    /// </summary>
    private static void Print(VisualElement element, string indent) {
        string line = indent + element.GetType().Name;
        // Unnamed elements leave out the # part.
        if (element.name != null) {
            line += " #" + element.name;
        }
        foreach (string className in element.GetClasses()) {
            line += " ." + className;
        }
        if (element is Label label) {
            line += " \"" + label.text + "\"";
        }
        if (element.style.display == DisplayStyle.None) {
            line += " (hidden)";
        }
        Console.WriteLine(line);
        foreach (VisualElement child in element.Children()) {
            Print(child, indent + "  ");
        }
    }
}
