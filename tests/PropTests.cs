/*
 * Tests for the prop, refund and recipe tooltips, built from props in the fixture's world and
 * compared by their texts in order, separated by "|". The cases cover optional cost and
 * description, refunds from craft cost, upgraded slots, collectable drops, parts and crafter
 * stock, and recipe rows that only appear when set.
 */
using UnityEngine.UIElements;
using Xunit;

public unsafe class PropTooltipTests : WorldTest {
    [Fact]
    public void ShowsNameTypeCostDescriptionAndExtraContent() {
        // The two flags ask for the cost and description rows.
        PropTooltip tooltip = PropTooltip.Create(world.createProp(PropPrototypeId.farm), true, true);
        tooltip.extraContent.Add(new Label("extra"));
        // "20 Scrap" comes from the farm's craftCost and craftCostItemId; extra content follows
        // the description.
        Assert.Equal("Farm|STRUCTURE|20 Scrap|Grows crops from water.|extra", Text(tooltip));
    }

    [Fact]
    public void LeavesOutCostAndDescriptionUnlessAskedForAndPresent() {
        Assert.Equal("Farm|STRUCTURE", Text(PropTooltip.Create(world.createProp(PropPrototypeId.farm))));
        // The crate has no craft cost and no description, so asking for them still adds nothing.
        Assert.Equal("Supply Crate|COLLECTABLE", Text(PropTooltip.Create(world.createProp(PropPrototypeId.crate), true, true)));
    }
}

public unsafe class PropRefundTooltipTests : WorldTest {
    private PropHandle Crafter(int recipeIndex) {
        PropHandle crafter = world.createProp(PropPrototypeId.crafter);
        crafter.p->data.slotCrafter.slotCount = 3;
        crafter.p->data.slotCrafter.recipeIndex = recipeIndex;
        crafter.p->data.slotCrafter.inputBits = 0b011;
        crafter.p->data.slotCrafter.outputBits = 0b100;
        return crafter;
    }

    [Fact]
    public void RemovalListsCraftCostThenUpgradedSlotItems() {
        PropHandle farm = world.createProp(PropPrototypeId.farm);
        // Bit 0 marks the Gearbox upgraded, so its 3 gears follow the 20 scrap.
        farm.p->upgradeBits = 0b001;
        Assert.Equal("Farm|STRUCTURE|Scrap|20x|Gear|3x", Text(PropRefundTooltip.Create(farm)));
    }

    [Fact]
    public void ItemlessOrNotUpgradedSlotsAddNoRow() {
        PropHandle farm = world.createProp(PropPrototypeId.farm);
        // Only the Sprinklers bit is set, and that slot has no item, so only the craft cost
        // remains.
        farm.p->upgradeBits = 0b100;
        Assert.Equal("Farm|STRUCTURE|Scrap|20x", Text(PropRefundTooltip.Create(farm)));
    }

    [Fact]
    public void CollectableListsItsDrop() {
        PropHandle crate = world.createProp(PropPrototypeId.crate);
        crate.p->data.collectable.givenItem = InventoryItemPrototypeId.seed;
        crate.p->data.collectable.amount = 2;
        Assert.Equal("Supply Crate|COLLECTABLE|Seed|2x", Text(PropRefundTooltip.CreateForCollectable(crate)));
    }

    [Fact]
    public void PartListsItsItemOrOnlyItsHeading() {
        var data = new CollectablePartData { obtainedItem = InventoryItemPrototypeId.scrap, obtainedAmount = 2 };
        Assert.Equal("Hinge|PART|Scrap|2x", Text(PropRefundTooltip.CreateForPart("Hinge", data)));
        // obtainedItem defaults to none, so only the heading appears despite the amount.
        Assert.Equal("Hinge|PART", Text(PropRefundTooltip.CreateForPart("Hinge", new CollectablePartData { obtainedAmount = 2 })));
    }

    [Fact]
    public void SlotCrafterAddsStockPricedByItsRecipe() {
        // Worked numbers: inputBits 0b011 marks two slots at 2 scrap each, giving 4x, and
        // outputBits 0b100 one slot at 1 gear, giving 1x.
        Assert.Equal("Workbench|CRAFTER|Scrap|10x|Scrap|4x|Gear|1x", Text(PropRefundTooltip.CreateForSlotCrafter(Crafter(0))));
    }

    [Fact]
    public void SlotCrafterWithNoRecipeListsNoStock() {
        // Index -1 makes GetCurrentRecipe return null, so no stock rows follow the cost.
        Assert.Equal("Workbench|CRAFTER|Scrap|10x", Text(PropRefundTooltip.CreateForSlotCrafter(Crafter(-1))));
    }
}

public unsafe class RecipeTooltipTests : WorldTest {
    [Fact]
    public void ShowsTheCraftersCurrentRecipe() {
        PropHandle crafter = world.createProp(PropPrototypeId.crafter);
        crafter.p->data.slotCrafter.recipeIndex = 0;
        RecipeTooltip tooltip = RecipeTooltip.Create(SlotCrafterBehavior.GetCurrentRecipe(crafter));
        // craftTime 90 frames at 60 a second is 1.5 seconds, expected as "2s".
        Assert.Equal("Gear x1|RECIPE|A machined part that upgrades are made of.|Cost:|Scrap x2|Fluid:|water|Craft time:|2s", Text(tooltip));
    }

    [Fact]
    public void LeavesOutCostAndFluidWhenNoneAreSet() {
        // inputId and requiredFluid are left at none, so the Cost and Fluid rows drop out; 120
        // frames is exactly 2s.
        var recipe = new SlotCrafterRecipe { outputId = InventoryItemPrototypeId.seed, outputAmount = 3, craftTime = 120 };
        Assert.Equal("Seed x3|RECIPE|A substrate for research.|Craft time:|2s", Text(RecipeTooltip.Create(recipe)));
    }
}
