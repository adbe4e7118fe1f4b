/*
 * Tooltip for a craftable structure. The private constructor, reached through Create, builds a
 * heading with an optional cost pill, an error box, an optional description and a list of fixed
 * fluid connections grouped by fluid and direction. Update later picks one state class and sets
 * the error text from research unlock, the already-built flag and inventory count. The fluid rows
 * come from the override list when one is given, otherwise from the prototype's first node.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UIElements;

public class WorkshopTooltip : TooltipElement
{
    private readonly Label _errorLabel;

    private static readonly string[] StateClasses = new[] {
        "workshop-locked", "workshop-affordable", "workshop-unaffordable", "workshop-already-built",
    };

    private WorkshopTooltip(PropPrototypeId craftedId, List<ConnectionPointPrototype> fluidOverride) {
        PropPrototype proto = PropPrototypes.instance[craftedId];

        // Heading row: structure name (large) + cost pill on the right.
        var headingRow = new VisualElement();
        headingRow.AddToClassList("workshop-heading-row");

        var headingLabel = new Label { name = "heading", text = proto.name };
        headingLabel.AddToClassList("hudtext-large");
        headingRow.Add(headingLabel);

        // The cost pill is shown only for a positive cost.
        if (proto.craftCost > 0) {
            string costItemName = InventoryItemPrototypes.instance[proto.craftCostItemId].name;
            var costPill = new Label { text = $"{proto.craftCost} {costItemName}" };
            costPill.AddToClassList("workshop-cost-pill");
            headingRow.Add(costPill);
        }
        Add(headingRow);

        // Nested error/status box. Update writes either a lock-reason or "" (empty when affordable).
        _errorLabel = new Label { name = "workshop-error" };
        _errorLabel.AddToClassList("workshop-error-box");
        _errorLabel.AddToClassList("hudtext");
        Add(_errorLabel);

        // Description.
        if (proto.description != null) {
            var descLabel = new Label { name = "description", text = proto.description };
            Add(descLabel);
        }

        // Rule + fluid needs section.
        AddFluidSection(proto, fluidOverride);
    }

    public static WorkshopTooltip Create(PropPrototypeId craftedId, List<ConnectionPointPrototype> fluidOverride = null) {
        return new WorkshopTooltip(craftedId, fluidOverride);
    }

    public void Update(PropPrototypeId craftedId, ResearchId enablingResearch, bool alreadyBuilt = false) {
        var world = PiperMain.p.game.world;
        bool isUnlocked = world.data.researchData.getUnlocked(enablingResearch);
        PropPrototype proto = PropPrototypes.instance[craftedId];
        int numOfCostItem = world.data.inventory.getCount(proto.craftCostItemId);
        bool isAffordable = numOfCostItem >= proto.craftCost;

        foreach (var cls in StateClasses)
            RemoveFromClassList(cls);

        // Precedence: locked research outranks already built, which outranks cost. For example,
        // with research unlocked, not built, a cost of 10 and 4 held, the text reads "Need 10
        // {item} (have 4)".
        if (!isUnlocked) {
            AddToClassList("workshop-locked");
            // Shows the research enum name directly, not a looked-up display name.
            _errorLabel.text = $"Requires research: {enablingResearch}";
        } else if (alreadyBuilt) {
            AddToClassList("workshop-already-built");
            _errorLabel.text = "Already Built";
        } else if (!isAffordable) {
            AddToClassList("workshop-unaffordable");
            string costItemName = InventoryItemPrototypes.instance[proto.craftCostItemId].name;
            _errorLabel.text = $"Need {proto.craftCost} {costItemName} (have {numOfCostItem})";
        } else {
            AddToClassList("workshop-affordable");
            _errorLabel.text = "";
        }
    }

    private void AddFluidSection(PropPrototype proto, List<ConnectionPointPrototype> fluidOverride) {
        // A non-null override replaces the prototype's connections even when it is empty, and an
        // empty list adds no fluid section.
        var connections = fluidOverride ?? (proto.nodes.Count > 0 ? proto.nodes[0].connections : null);
        if (connections == null || connections.Count == 0)
            return;

        // Aggregate by (fluid, direction). Skip None-fluid (free-form) connection points.
        var counts = new Dictionary<(FluidPrototypeId fluid, ConnectionPointType dir), int>();
        // order records keys in first-seen order, so rows follow the connection list rather than
        // dictionary order.
        var order = new List<(FluidPrototypeId, ConnectionPointType)>();
        foreach (var cp in connections) {
            if (cp.staticItemType == FluidPrototypeId.none)
                continue;
            // Only Input and Output points are counted.
            if (cp.connectionType != ConnectionPointType.Input && cp.connectionType != ConnectionPointType.Output)
                continue;
            var key = (cp.staticItemType, cp.connectionType);
            if (!counts.ContainsKey(key)) {
                counts[key] = 0;
                order.Add((cp.staticItemType, cp.connectionType));
            }
            // For example, two inputs and one output of fluid F yield (F, Input)=2 and (F,
            // Output)=1.
            counts[key]++;
        }

        // The rule is added only when a row follows, so a list of only none-fluid or other-type
        // points adds nothing.
        if (order.Count == 0)
            return;

        var rule = new VisualElement();
        rule.AddToClassList("tooltip-rule");
        Add(rule);

        foreach (var (fluid, dir) in order) {
            int n = counts[(fluid, dir)];
            string dirText = dir == ConnectionPointType.Input ? "Input" : "Output";
            // A count prefix appears only above one, as in "2x {fluid} (Input)".
            string line = n > 1 ? $"{n}x {fluid} ({dirText})" : $"{fluid} ({dirText})";

            var fluidLabel = new Label { text = line };
            fluidLabel.AddToClassList("hudtext");
            fluidLabel.AddToClassList("workshop-fluid-item");
            Add(fluidLabel);
        }
    }
}
