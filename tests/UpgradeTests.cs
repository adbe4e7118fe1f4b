/*
 * Tests for the upgrade tooltip and the upgrade status row against a fresh farm. They walk the
 * item need through missing, held and installed, the fluid need through empty, wrong and
 * satisfied, and the research pill through locked, unlocked and upgraded. The row test checks its
 * labels, active classes and the fluid row that SetNodeRequired adds and removes.
 */
using System.Linq;
using UnityEngine.UIElements;
using Xunit;

public unsafe class UpgradeTooltipTests : WorldTest {
    private readonly PropHandle farm;

    public UpgradeTooltipTests() {
        // A new farm per test, with no upgrade bits, links or satisfied nodes.
        farm = world.createProp(PropPrototypeId.farm);
    }

    [Fact]
    public void ShowsTheSlotsNeeds() {
        UpgradeTooltip tooltip = UpgradeTooltip.Create(farm, 1);
        // Slot 1, the Feeder, needs 1 gear and its nutrient node; with an empty inventory the
        // count reads 0/1.
        Assert.Equal("Feeder|UPGRADE FOR FARM|Feeds nutrients to the crops.|Required|Gear|0/1|Fluid|Not Connected|UPGRADED", Text(tooltip));
        Assert.True(tooltip.ClassListContains("upgrade-locked"));
    }

    [Fact]
    public void ItemNeedReadsTheInventoryUntilUpgraded() {
        UpgradeTooltip tooltip = UpgradeTooltip.Create(farm, 0);
        StatusElement need = tooltip.Q<StatusElement>("upgradeNeed");
        // The title comes from itemQuantity 3 and the gear's name; the status is held count over
        // needed.
        Assert.Equal("3x Gear", need.title);
        Assert.Equal("0/3", need.status);
        Assert.False(Correct(need));

        Give(InventoryItemPrototypeId.gear, 3);
        tooltip.Update(farm, 0);
        Assert.Equal("Have 3", need.status);
        Assert.True(Correct(need));

        // The count drops to 0 but group 0 is then set, so the need reads Present from the upgrade
        // bit alone.
        Give(InventoryItemPrototypeId.gear, 0);
        farm.p->upgradeBits = 0b001;
        tooltip.Update(farm, 0);
        Assert.Equal("Present", need.status);
        Assert.True(Correct(need));
        Assert.True(tooltip.ClassListContains("upgrade-unlocked"));
        Assert.False(tooltip.ClassListContains("upgrade-locked"));
    }

    [Fact]
    public void FluidNeedFollowsTheSlotsNode() {
        UpgradeTooltip tooltip = UpgradeTooltip.Create(farm, 1);
        StatusElement need = tooltip.Q<StatusElement>("upgradeFluidNeed");
        // The Feeder's nodeIndex is 1, the farm's nutrient input node.
        Node* node = farm.p->getNode(1).p;

        // A link carrying no fluid is expected to read Empty Pipe with the title left as "Fluid".
        Feed(node->getConnectionPoint(0), FluidPrototypeId.none);
        tooltip.Update(farm, 1);
        Assert.Equal(("Fluid", "Empty Pipe", false), (need.title, need.status, Correct(need)));

        // Water reaching a nutrient input reads Wrong Fluid, and the title names the fluid
        // carried.
        Feed(node->getConnectionPoint(0), FluidPrototypeId.water);
        tooltip.Update(farm, 1);
        Assert.Equal(("water", "Wrong Fluid", false), (need.title, need.status, Correct(need)));

        // With satisfied set, the same water link is expected as Connected and correct, title
        // still water.
        node->satisfied = true;
        tooltip.Update(farm, 1);
        Assert.Equal(("water", "Connected", true), (need.title, need.status, Correct(need)));
    }

    [Fact]
    public void ResearchPillShowsOnlyWhileLockedAndNotUpgraded() {
        UpgradeTooltip tooltip = UpgradeTooltip.Create(farm, 2);
        // Slot 2 needs irrigation; the pill shows while the research is locked and the slot not
        // upgraded.
        Assert.EndsWith("|UPGRADED|Requires research: Irrigation", Text(tooltip));

        world.data.researchData.unlocked.Add(ResearchId.irrigation);
        tooltip.Update(farm, 2);
        Assert.EndsWith("|UPGRADED", Text(tooltip));

        world.data.researchData.unlocked.Clear();
        // Clearing the research but setting group 2 still hides the pill, since the slot is
        // already upgraded.
        farm.p->upgradeBits = 0b100;
        tooltip.Update(farm, 2);
        Assert.EndsWith("|UPGRADED", Text(tooltip));
    }
}

public class UpgradeStatusElementTests : WorldTest {
    [Fact]
    public void FactoryRowShowsLabelsActivityAndNodeStatus() {
        // Built through the factory, as a UXML tag would make it.
        UpgradeStatusElement row = new UpgradeStatusElement.UxmlFactory().Create();
        row.upgradeName = "Feeder";
        row.itemName = "Gear";
        row.upgradeDesc = "Feeds";
        Assert.Equal("Feeder|Gear|Feeds", Text(row));

        row.SetActive(false);
        Assert.True(row.ClassListContains("upgrade-inactive"));
        row.SetActive(true);
        Assert.True(row.ClassListContains("upgrade-active"));
        Assert.False(row.ClassListContains("upgrade-inactive"));

        row.SetNodeRequired(true);
        // Requiring a node adds a Fluid heading and a connection row that starts as Fluid, Not
        // Connected.
        Assert.Equal("Feeder|Gear|Feeds|Fluid|Fluid|Not Connected", Text(row));
        row.SetNodeStatus("water", "Connected", true);
        Assert.Equal("Feeder|Gear|Feeds|Fluid|water|Connected", Text(row));
        // Single also checks the row holds exactly one connection row among its direct children.
        Assert.True(Correct(row.Children().OfType<ConnectionPointStatusElement>().Single()));
        row.SetNodeRequired(false);
        // Not requiring a node removes the fluid rows from the text again.
        Assert.Equal("Feeder|Gear|Feeds", Text(row));
    }
}
