/*
 * Tests the workshop tooltip by creating it for a prop, updating it with a research id and
 * sometimes a true flag, then checking its shown label text and its single state class. Each test
 * gets a fresh world from the base class, so inventory and unlocked research set in one test don't
 * reach another.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine.UIElements;
using Xunit;

public class WorkshopTooltipTests : WorldTest {
    /// <summary>
    /// The four state classes a tooltip can carry.
    /// </summary>
    private static readonly string[] StateClasses = { "workshop-locked", "workshop-affordable", "workshop-unaffordable", "workshop-already-built" };

    private static string State(WorkshopTooltip tooltip) {
        // Single throws if none or more than one of these classes is present, so each State call
        // also checks that the states exclude each other.
        return StateClasses.Single(tooltip.ClassListContains);
    }

    private static bool HasRule(WorkshopTooltip tooltip) {
        // Searches every descendant, not just direct children.
        return All<VisualElement>(tooltip).Any(e => e.ClassListContains("tooltip-rule"));
    }

    [Fact]
    public void ShowsCostStatusDescriptionAndFluids() {
        WorkshopTooltip tooltip = WorkshopTooltip.Create(PropPrototypeId.farm);
        tooltip.Update(PropPrototypeId.farm, ResearchId.irrigation);
        // Shown labels in tree order, joined with "|".
        Assert.Equal("Farm|20 Scrap|Requires research: irrigation|Grows crops from water.|2x water (Input)|water (Output)", Text(tooltip));
        Assert.Equal("workshop-locked", State(tooltip));
    }

    [Fact]
    public void StatusIsLockedThenBuiltThenUnaffordable() {
        WorkshopTooltip tooltip = WorkshopTooltip.Create(PropPrototypeId.farm);
        Give(InventoryItemPrototypeId.scrap, 5);
        // While the research is still locked, the tooltip is locked even with the true flag.
        tooltip.Update(PropPrototypeId.farm, ResearchId.irrigation, true);
        Assert.Equal("workshop-locked", State(tooltip));

        world.data.researchData.unlocked.Add(ResearchId.irrigation);
        tooltip.Update(PropPrototypeId.farm, ResearchId.irrigation, true);
        // Once the research is unlocked, the same flag gives already built.
        Assert.Equal("workshop-already-built", State(tooltip));
        Assert.Equal("Already Built", tooltip.Q<Label>("workshop-error").text);

        // Without the flag, 5 scrap against a cost of 20 is unaffordable.
        tooltip.Update(PropPrototypeId.farm, ResearchId.irrigation);
        Assert.Equal("workshop-unaffordable", State(tooltip));
        Assert.Equal("Need 20 Scrap (have 5)", tooltip.Q<Label>("workshop-error").text);

        // Give sets the count rather than adding to it, so the player has exactly 20, which is
        // affordable.
        Give(InventoryItemPrototypeId.scrap, 20);
        tooltip.Update(PropPrototypeId.farm, ResearchId.irrigation);
        Assert.Equal("workshop-affordable", State(tooltip));
        Assert.Equal("", tooltip.Q<Label>("workshop-error").text);
    }

    [Fact]
    public void FluidRowsCountInputsAndOutputsAndSkipTheRest() {
        var connections = new List<ConnectionPointPrototype> {
            new ConnectionPointPrototype { staticItemType = FluidPrototypeId.water, connectionType = ConnectionPointType.Input },
            new ConnectionPointPrototype { staticItemType = FluidPrototypeId.water, connectionType = ConnectionPointType.Output },
            new ConnectionPointPrototype { staticItemType = FluidPrototypeId.none, connectionType = ConnectionPointType.Input },
            new ConnectionPointPrototype { staticItemType = FluidPrototypeId.nutrient, connectionType = ConnectionPointType.None },
            new ConnectionPointPrototype { staticItemType = FluidPrototypeId.water, connectionType = ConnectionPointType.Input },
        };
        // The two water inputs merge into one "2x" row, and the none-fluid point and the None-type
        // point add no row.
        Assert.EndsWith("|2x water (Input)|water (Output)", Text(WorkshopTooltip.Create(PropPrototypeId.farm, connections)));
        // GetRange(2, 2) keeps only those two skipped points, so no rule is drawn.
        Assert.False(HasRule(WorkshopTooltip.Create(PropPrototypeId.farm, connections.GetRange(2, 2))));
        Assert.False(HasRule(WorkshopTooltip.Create(PropPrototypeId.crate)));
    }
}
