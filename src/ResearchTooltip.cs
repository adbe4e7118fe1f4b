/*
 * Builds a tooltip for a research prop. Its left column holds the description and a "Needed to
 * Unlock" section, and its right column lists the props and access levels that the technology
 * unlocks. The section has one status for the substrate item in the prop's first upgrade slot,
 * plus one status for each fluid input on the prop's first node. Create builds the layout with
 * every need marked missing, then calls UpdateState to set the real states. Update reruns that
 * refresh later for the same prop. UpdateState matches fluid rows to connection points by
 * position, so both passes must apply the same filter in the same order.
 */
using System.Collections.Generic;
using UnityEngine.UIElements;

public class ResearchTooltip : TooltipElement {
    /// <summary>
    /// UpdateState removes both classes before adding one, so exactly one state class is present at
    /// any time.
    /// </summary>
    private static readonly string[] StateClasses = { "research-node-locked", "research-node-unlocked" };

    /// <summary>
    /// Holds one entry per filtered input point, in connection-point order. UpdateState addresses
    /// these entries by index.
    /// </summary>
    private readonly List<ConnectionPointStatusElement> _fluidInputs = new List<ConnectionPointStatusElement>();

    private StatusElement _substrateStatus;

    public static unsafe ResearchTooltip Create(ResearchId techId, PropHandle propHandle) {
        var tooltip = new ResearchTooltip();
        tooltip.AddToClassList("research-node-info");
        PropPrototype prototype = PropPrototypes.instance[propHandle.p->prototypeId];
        // The lookup result is ignored. When the id has no entry, info is null: the heading falls
        // back to the enum name, and no description or unlock pills are added.
        Constants.researchDescriptions.TryGetValue(techId, out ResearchInfo info);

        var headingRow = new VisualElement();
        headingRow.AddToClassList("research-heading-row");
        var heading = new Label(info?.name ?? techId.ToString()) { name = "heading" };
        heading.AddToClassList("hudtext-large");
        heading.AddToClassList("research-sub-name");
        headingRow.Add(heading);
        var subtitle = new Label("RESEARCH");
        subtitle.AddToClassList("tooltip-subtitle");
        headingRow.Add(subtitle);
        tooltip.Add(headingRow);

        var body = new VisualElement();
        body.AddToClassList("research-body");

        var left = new VisualElement();
        left.AddToClassList("research-left");
        if (!string.IsNullOrEmpty(info?.description)) {
            left.Add(new Label(info.description) { name = "description" });
        }
        var rule = new VisualElement();
        rule.AddToClassList("tooltip-rule");
        left.Add(rule);

        var needsSection = new VisualElement();
        needsSection.AddToClassList("research-needs-section");
        var needsHeader = new Label("Needed to Unlock");
        needsHeader.AddToClassList("hudtext");
        needsHeader.AddToClassList("tooltip-section-header");
        needsSection.Add(needsHeader);

        // Reads the first upgrade slot, so the prototype must have at least one. When that slot
        // names no item, the enum text is shown instead of an item name.
        InventoryItemPrototypeId substrate = prototype.upgradeSlots[0].itemType;
        string substrateName = substrate != InventoryItemPrototypeId.none ? InventoryItemPrototypes.instance[substrate].name : substrate.ToString();
        // The status starts as missing and incorrect. UpdateState corrects it before Create
        // returns.
        tooltip._substrateStatus = new StatusElement { name = "substrateNeed" };
        tooltip._substrateStatus.title = substrateName;
        tooltip._substrateStatus.status = "Missing";
        tooltip._substrateStatus.SetCorrectness(false);
        needsSection.Add(tooltip._substrateStatus);

        // Only the prop's node 0 is examined.
        Node* node = propHandle.p->getNode(0).p;
        for (int i = 0; i < node->connectionPointCount; i++) {
            ConnectionPoint* point = PiperMain.p.game.world.get(node->getConnectionPoint(i));
            // Only input points with a static fluid type get a status row, and each row starts as
            // "Not Connected".
            if (point->connectionType == ConnectionPointType.Input && point->staticItemType != FluidPrototypeId.none) {
                var inputStatus = new ConnectionPointStatusElement();
                inputStatus.AddToClassList("tooltip-input-item");
                inputStatus.direction = point->connectionType.ToString();
                inputStatus.fluid = point->staticItemType.ToString();
                inputStatus.msg = "Not Connected";
                inputStatus.SetCorrectness(false);
                needsSection.Add(inputStatus);
                tooltip._fluidInputs.Add(inputStatus);
            }
        }
        left.Add(needsSection);

        var unlockedDisplay = new Label("UNLOCKED");
        unlockedDisplay.AddToClassList("research-unlocked-display");
        left.Add(unlockedDisplay);
        body.Add(left);

        var right = new VisualElement();
        right.AddToClassList("research-right");
        var unlockHeader = new Label("This technology unlocks");
        unlockHeader.AddToClassList("research-unlock-header");
        right.Add(unlockHeader);

        // Set when either list adds a pill. If neither does, a dash placeholder is shown in the
        // right column.
        bool hasUnlocks = false;
        if (info != null) {
            foreach (PropPrototypeId propId in info.unlockedProps) {
                var pill = new Label(PropPrototypes.instance[propId].name);
                pill.AddToClassList("research-unlock-pill");
                right.Add(pill);
                hasUnlocks = true;
            }
            foreach (string accessLevel in info.accessLevels) {
                var pill = new Label(accessLevel);
                pill.AddToClassList("research-unlock-pill");
                pill.AddToClassList("research-unlock-pill--access");
                right.Add(pill);
                hasUnlocks = true;
            }
        }
        if (!hasUnlocks) {
            var empty = new Label("—");
            empty.AddToClassList("research-unlock-empty");
            right.Add(empty);
        }
        body.Add(right);
        tooltip.Add(body);

        tooltip.UpdateState(techId, propHandle);
        return tooltip;
    }

    /// <summary>
    /// Refreshes the displayed state. It must receive the same prop that Create used, because the
    /// fluid rows were built from that prop's node.
    /// </summary>
    public void Update(ResearchId techId, PropHandle propHandle) {
        UpdateState(techId, propHandle);
    }

    private unsafe void UpdateState(ResearchId techId, PropHandle propHandle) {
        bool unlocked = PiperMain.p.game.world.data.researchData.getUnlocked(techId);
        // Substrate presence is read from the upgrade flag for group 0.
        bool hasSubstrate = propHandle.p->getUpgraded(0);

        foreach (string stateClass in StateClasses) {
            RemoveFromClassList(stateClass);
        }
        AddToClassList(unlocked ? "research-node-unlocked" : "research-node-locked");

        _substrateStatus.SetCorrectness(hasSubstrate);
        _substrateStatus.status = hasSubstrate ? "Present" : "Missing";

        Node* node = propHandle.p->getNode(0).p;
        int inputIndex = 0;
        for (int i = 0; i < node->connectionPointCount; i++) {
            ConnectionPoint* point = PiperMain.p.game.world.get(node->getConnectionPoint(i));
            if (point->connectionType == ConnectionPointType.Input && point->staticItemType != FluidPrototypeId.none) {
                // Three outcomes are possible. An unconnected point shows "Not Connected". A point
                // connected to one whose currentItemType differs from the expected fluid shows
                // "Wrong Fluid". A matching connection shows "Connected", and only that case is
                // marked correct.
                bool connected = point->connectedTo != null;
                bool rightFluid = connected && PiperMain.p.game.world.get(point->connectedTo)->currentItemType == point->staticItemType;
                _fluidInputs[inputIndex].msg = connected ? (rightFluid ? "Connected" : "Wrong Fluid") : "Not Connected";
                _fluidInputs[inputIndex].SetCorrectness(connected && rightFluid);
                // Advances only for points that pass the same filter used in Create, which keeps
                // each row aligned with its point.
                inputIndex++;
            }
        }
    }
}
