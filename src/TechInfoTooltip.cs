/*
 * Builds a tooltip for a research id that is not tied to any prop. It shows a heading, a
 * description, the unlocked props and access levels when there are any, and a status pill saying
 * whether the technology has been researched. The id is stored on the instance, so Update can
 * refresh the pill and state class from world state without arguments.
 */
using UnityEngine.UIElements;

public class TechInfoTooltip : TooltipElement {
    /// <summary>
    /// UpdateState removes both classes before adding one, so only the current state's class
    /// remains.
    /// </summary>
    private static readonly string[] StateClasses = { "tech-info-researched", "tech-info-not-researched" };

    /// <summary>
    /// Stored by Create so that later calls to UpdateState know which research to query.
    /// </summary>
    private ResearchId _techId;

    private Label _statusPill;

    public static TechInfoTooltip Create(ResearchId techId) {
        var tooltip = new TechInfoTooltip();
        tooltip._techId = techId;
        tooltip.AddToClassList("research-node-info");
        // A missing entry leaves info null. The heading then uses the enum name, and the
        // description and unlock section are skipped.
        Constants.researchDescriptions.TryGetValue(techId, out ResearchInfo info);

        var headingRow = new VisualElement();
        headingRow.AddToClassList("research-heading-row");
        var heading = new Label(info?.name ?? techId.ToString()) { name = "heading" };
        heading.AddToClassList("hudtext-large");
        heading.AddToClassList("research-sub-name");
        headingRow.Add(heading);
        var subtitle = new Label("TECHNOLOGY");
        subtitle.AddToClassList("tooltip-subtitle");
        headingRow.Add(subtitle);
        tooltip.Add(headingRow);

        if (!string.IsNullOrEmpty(info?.description)) {
            tooltip.Add(new Label(info.description) { name = "description" });
        }

        // The divider and header are added only when at least one prop or access level is
        // unlocked. Otherwise nothing appears between the description and the status divider.
        if (info != null && (info.unlockedProps.Count > 0 || info.accessLevels.Count > 0)) {
            var unlockRule = new VisualElement();
            unlockRule.AddToClassList("tooltip-rule");
            tooltip.Add(unlockRule);
            var unlockHeader = new Label("This technology unlocks");
            unlockHeader.AddToClassList("research-unlock-header");
            tooltip.Add(unlockHeader);
            foreach (PropPrototypeId propId in info.unlockedProps) {
                var pill = new Label(PropPrototypes.instance[propId].name);
                pill.AddToClassList("research-unlock-pill");
                tooltip.Add(pill);
            }
            foreach (string accessLevel in info.accessLevels) {
                var pill = new Label(accessLevel);
                pill.AddToClassList("research-unlock-pill");
                pill.AddToClassList("research-unlock-pill--access");
                tooltip.Add(pill);
            }
        }

        // This divider is always added, so the status pill always sits below it.
        var rule = new VisualElement();
        rule.AddToClassList("tooltip-rule");
        tooltip.Add(rule);

        tooltip._statusPill = new Label { name = "status-pill" };
        tooltip._statusPill.AddToClassList("research-status-pill");
        tooltip.Add(tooltip._statusPill);

        // Must run after _statusPill is assigned, since UpdateState writes its text. Running it
        // here means the tooltip is returned already showing the current state.
        tooltip.UpdateState();
        return tooltip;
    }

    public void Update() {
        UpdateState();
    }

    /// <summary>
    /// Reads whether the research is unlocked from the world's research data, then swaps the state
    /// class and sets the pill text to "Researched" or "Not Researched" to match.
    /// </summary>
    private void UpdateState() {
        bool researched = PiperMain.p.game.world.data.researchData.getUnlocked(_techId);
        foreach (string stateClass in StateClasses) {
            RemoveFromClassList(stateClass);
        }
        AddToClassList(researched ? "tech-info-researched" : "tech-info-not-researched");
        _statusPill.text = researched ? "Researched" : "Not Researched";
    }
}
