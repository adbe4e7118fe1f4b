/*
 * Builds and refreshes the tooltip for one upgrade slot of a prop. Create reads the prop's
 * prototype and that slot's prototype to lay out a heading, a description, a needs section with
 * optional item and fluid rows, an "UPGRADED" label and an optional research pill, then applies
 * live state once. Update reruns the same state pass, which reapplies the locked or unlocked class
 * and rewrites only the rows Create built, using research, inventory and pipe data from the game
 * world. Every call dereferences the handle's prop pointer and indexes upgradeSlots, so the handle
 * must refer to a live prop and the index must be in range.
 */
using System;
using UnityEngine;
using UnityEngine.UIElements;

public class UpgradeTooltip : TooltipElement {
    private StatusElement _itemNeedStatus;
    private StatusElement _fluidNeedStatus;
    private Label _researchPill;

    private static readonly string[] StateClasses = new[] {
        "upgrade-locked", "upgrade-unlocked"
    };

    public static unsafe UpgradeTooltip Create(PropHandle propHandle, int upgradeIndex) {
        var tooltip = new UpgradeTooltip();
        tooltip.AddToClassList("upgrade-info");

        var proto = PropPrototypes.instance[propHandle.p->prototypeId];
        var upgradeProto = proto.upgradeSlots[upgradeIndex];

        // Heading row: upgradeName (large) + "UPGRADE FOR {FARM NAME}" on the right.
        var headingRow = new VisualElement();
        headingRow.AddToClassList("upgrade-heading-row");

        var headingLabel = new Label { name = "heading", text = !string.IsNullOrEmpty(upgradeProto.upgradeName) ? upgradeProto.upgradeName : "Upgrade" };
        headingLabel.AddToClassList("hudtext-large");
        headingLabel.AddToClassList("upgrade-main-name");
        headingRow.Add(headingLabel);

        var subtitleLabel = new Label { text = "UPGRADE FOR " + proto.name.ToUpper() };
        subtitleLabel.AddToClassList("tooltip-subtitle");
        headingRow.Add(subtitleLabel);

        tooltip.Add(headingRow);

        // Description.
        if (!string.IsNullOrEmpty(upgradeProto.desc)) {
            var descLabel = new Label { name = "description", text = upgradeProto.desc };
            tooltip.Add(descLabel);
        }

        // Rule.
        var rule = new VisualElement();
        rule.AddToClassList("tooltip-rule");
        tooltip.Add(rule);

        // Needs section.
        var needsSection = new VisualElement();
        needsSection.AddToClassList("upgrade-needs-section");

        // The header appears when at least one of the need rows below will be built; a nodeIndex
        // below zero means the slot has no fluid node.
        if (upgradeProto.itemType != InventoryItemPrototypeId.none || upgradeProto.nodeIndex >= 0) {
            var header = new Label { text = "Required" };
            header.AddToClassList("hudtext");
            header.AddToClassList("tooltip-section-header");
            needsSection.Add(header);
        }

        if (upgradeProto.itemType != InventoryItemPrototypeId.none) {
            var itemName = InventoryItemPrototypes.instance[upgradeProto.itemType].name;
            // The quantity prefix appears only above one: a quantity of 3 gives "3x {name}", while
            // 1 gives just the name.
            var itemDisplay = upgradeProto.itemQuantity > 1 ? $"{upgradeProto.itemQuantity}x {itemName}" : itemName;
            tooltip._itemNeedStatus = new StatusElement { name = "upgradeNeed" };
            tooltip._itemNeedStatus.title = itemDisplay;
            // Placeholder status; the UpdateState call at the end of Create overwrites it.
            tooltip._itemNeedStatus.status = "Missing";
            tooltip._itemNeedStatus.SetCorrectness(false);
            needsSection.Add(tooltip._itemNeedStatus);
        }

        if (upgradeProto.nodeIndex >= 0) {
            tooltip._fluidNeedStatus = new StatusElement { name = "upgradeFluidNeed" };
            tooltip._fluidNeedStatus.title = "Fluid";
            tooltip._fluidNeedStatus.status = "Not Connected";
            tooltip._fluidNeedStatus.SetCorrectness(false);
            needsSection.Add(tooltip._fluidNeedStatus);
        }

        tooltip.Add(needsSection);

        // Unlocked display.
        var unlockedLabel = new Label { text = "UPGRADED" };
        unlockedLabel.AddToClassList("upgrade-unlocked-display");
        tooltip.Add(unlockedLabel);

        // Research pill.
        if (upgradeProto.researchId != ResearchId.none) {
            Constants.researchDescriptions.TryGetValue(upgradeProto.researchId, out ResearchInfo researchInfo);
            // Falls back to the research enum's name when no description entry exists.
            string researchName = researchInfo?.name ?? upgradeProto.researchId.ToString();
            tooltip._researchPill = new Label { name = "upgradeResearchPill", text = "Requires research: " + researchName };
            tooltip._researchPill.AddToClassList("upgrade-research-locked-pill");
            tooltip.Add(tooltip._researchPill);
        }

        // Applies live state at once, so the tooltip is correct before any later Update.
        tooltip.UpdateState(propHandle, upgradeIndex);
        return tooltip;
    }

    public void Update(PropHandle propHandle, int upgradeIndex) {
        UpdateState(propHandle, upgradeIndex);
    }

    private unsafe void UpdateState(PropHandle propHandle, int upgradeIndex) {
        bool upgraded = propHandle.p->getUpgraded(upgradeIndex);
        var proto = PropPrototypes.instance[propHandle.p->prototypeId];
        var upgradeProto = proto.upgradeSlots[upgradeIndex];

        // Clearing both state classes before adding one keeps exactly one on the element.
        foreach (var cls in StateClasses)
            RemoveFromClassList(cls);

        AddToClassList(upgraded ? "upgrade-unlocked" : "upgrade-locked");

        // Research pill.
        if (_researchPill != null && upgradeProto.researchId != ResearchId.none) {
            bool unlocked = PiperMain.p.game.world.data.researchData.getUnlocked(upgradeProto.researchId);
            _researchPill.style.display = (!upgraded && !unlocked) ? DisplayStyle.Flex : DisplayStyle.None;
        }

        // Item need.
        if (_itemNeedStatus != null && upgradeProto.itemType != InventoryItemPrototypeId.none) {
            int have = PiperMain.p.game.world.data.inventory.getCount(upgradeProto.itemType);
            bool hasEnough = have >= upgradeProto.itemQuantity;
            // An applied upgrade counts as satisfied regardless of inventory. With a quantity of 3
            // and no upgrade, holding 1 shows "1/3" as incorrect, while holding 5 shows "Have 5"
            // as correct.
            _itemNeedStatus.SetCorrectness(upgraded || hasEnough);
            if (upgraded)
                _itemNeedStatus.status = "Present";
            else if (hasEnough)
                _itemNeedStatus.status = $"Have {have}";
            else
                _itemNeedStatus.status = $"{have}/{upgradeProto.itemQuantity}";
        }

        // Fluid node need.
        if (_fluidNeedStatus != null && upgradeProto.nodeIndex >= 0) {
            var world = PiperMain.p.game.world;
            var node = world.get(propHandle.p->getNode(upgradeProto.nodeIndex));
            // Uses the first Input connection point on the slot's node; if there is none,
            // inputPoint stays null and the row reads "Not Connected".
            ConnectionPoint* inputPoint = null;
            for (int i = 0; i < node->connectionPointCount; i++) {
                var cp = world.get(node->getConnectionPoint(i));
                if (cp->connectionType == ConnectionPointType.Input) {
                    inputPoint = cp;
                    break;
                }
            }

            string fluidName = "Fluid";
            string status;
            bool ok;
            // Checks run in order: unconnected, then an empty pipe, then node->satisfied decides
            // between "Connected" and "Wrong Fluid".
            if (inputPoint == null || inputPoint->connectedTo == null) {
                status = "Not Connected";
                ok = false;
            } else {
                var pipe = world.get(inputPoint->connectedTo);
                var fluidType = pipe->currentItemType;
                // The row title becomes the enum name of the pipe's current fluid, and stays
                // "Fluid" for an empty pipe.
                if (fluidType != FluidPrototypeId.none)
                    fluidName = fluidType.ToString();
                if (fluidType == FluidPrototypeId.none) {
                    status = "Empty Pipe";
                    ok = false;
                } else if (node->satisfied) {
                    status = "Connected";
                    ok = true;
                } else {
                    status = "Wrong Fluid";
                    ok = false;
                }
            }

            _fluidNeedStatus.title = fluidName;
            _fluidNeedStatus.status = status;
            _fluidNeedStatus.SetCorrectness(ok);
        }
    }
}
