/*
 * Tests for the research and tech info tooltips: the research tooltip's substrate need and fluid
 * input rows against the station's state, its locked and unlocked classes, the dash shown for an
 * entry-less research id, and the tech tooltip's researched pill and classes after Update.
 */
using System.Collections.Generic;
using Xunit;

public unsafe class ResearchTooltipTests : WorldTest {
    private readonly PropHandle station;

    public ResearchTooltipTests() {
        // xUnit constructs the class for each test, so every test gets a fresh station with no
        // upgrades or links.
        station = world.createProp(PropPrototypeId.researchNode);
    }

    [Fact]
    public void ShowsNeedsUnlocksAndUpdatesTheState() {
        ResearchTooltip tooltip = ResearchTooltip.Create(ResearchId.irrigation, station);
        // Seed is Missing because group 0 is not set, and both inputs are Not Connected because
        // their links start null.
        Assert.Equal("Irrigation|RESEARCH|Channels water to the fields.|Needed to Unlock|Seed|Missing|Input|water|Not Connected|Input|nutrient|Not Connected|UNLOCKED|This technology unlocks|Farm|Tier 2", Text(tooltip));
        Assert.True(tooltip.ClassListContains("research-node-locked"));

        world.data.researchData.unlocked.Add(ResearchId.irrigation);
        // Bit 0 is the station's Substrate slot, so the seed need turns Present.
        station.p->upgradeBits = 0b1;
        tooltip.Update(ResearchId.irrigation, station);
        StatusElement substrate = tooltip.Q<StatusElement>("substrateNeed");
        Assert.Equal("Present", substrate.status);
        Assert.True(Correct(substrate));
        Assert.True(tooltip.ClassListContains("research-node-unlocked"));
        Assert.False(tooltip.ClassListContains("research-node-locked"));
    }

    [Fact]
    public void InputIsConnectedOnlyWhenItsLinkCarriesItsFluid() {
        ResearchTooltip tooltip = ResearchTooltip.Create(ResearchId.irrigation, station);
        Node* node = station.p->getNode(0).p;
        // Point 0 takes water and point 1 nutrient, so the same nutrient feed is wrong for the
        // first and right for the second.
        Feed(node->getConnectionPoint(0), FluidPrototypeId.nutrient);
        Feed(node->getConnectionPoint(1), FluidPrototypeId.nutrient);
        tooltip.Update(ResearchId.irrigation, station);
        List<ConnectionPointStatusElement> inputs = All<ConnectionPointStatusElement>(tooltip);
        Assert.Equal("Wrong Fluid", inputs[0].msg);
        Assert.False(Correct(inputs[0]));
        Assert.Equal("Connected", inputs[1].msg);
        Assert.True(Correct(inputs[1]));
    }

    [Fact]
    public void TechWithoutEntryFallsBackToItsIdAndADash() {
        // ResearchId.none has no researchDescriptions entry, so the name falls back to "none" and
        // the unlocks to a dash.
        string text = Text(ResearchTooltip.Create(ResearchId.none, station));
        Assert.StartsWith("none|RESEARCH|", text);
        Assert.EndsWith("|UNLOCKED|This technology unlocks|—", text);
    }
}

public class TechInfoTooltipTests : WorldTest {
    [Fact]
    public void ShowsUnlocksAndTheResearchedPill() {
        TechInfoTooltip tooltip = TechInfoTooltip.Create(ResearchId.irrigation);
        // The researched pill reads Not Researched until irrigation is in the unlocked set.
        Assert.Equal("Irrigation|TECHNOLOGY|Channels water to the fields.|This technology unlocks|Farm|Tier 2|Not Researched", Text(tooltip));
        Assert.True(tooltip.ClassListContains("tech-info-not-researched"));

        world.data.researchData.unlocked.Add(ResearchId.irrigation);
        tooltip.Update();
        Assert.EndsWith("|Researched", Text(tooltip));
        Assert.True(tooltip.ClassListContains("tech-info-researched"));
        Assert.False(tooltip.ClassListContains("tech-info-not-researched"));
    }
}
