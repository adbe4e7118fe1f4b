/*
 * Builds a prop tooltip with the prop's name, its upper-cased type as a subtitle, an optional
 * craft-cost line, an optional description, and an empty container that callers can fill. The
 * constructor creates the fixed label layout once, and Create fills in the texts from the prop's
 * prototype and shows or hides the optional lines.
 */
using UnityEngine.UIElements;

public class PropTooltip : TooltipElement {
    private readonly Label _nameLabel;

    private readonly Label _subtitleLabel;

    private readonly Label _costLabel;

    private readonly Label _descriptionLabel;

    /// <summary>
    /// Public, and added last, so anything a caller puts in it appears below the description.
    /// </summary>
    public readonly VisualElement extraContent;

    public PropTooltip() {
        var headingRow = new VisualElement();
        headingRow.AddToClassList("tooltip-heading-row");
        _nameLabel = new Label { name = "heading" };
        _nameLabel.AddToClassList("hudtext-large");
        headingRow.Add(_nameLabel);
        _subtitleLabel = new Label();
        _subtitleLabel.AddToClassList("tooltip-subtitle");
        headingRow.Add(_subtitleLabel);
        Add(headingRow);

        _costLabel = new Label();
        _costLabel.AddToClassList("hudtext");
        _costLabel.AddToClassList("tooltip-prop-cost");
        Add(_costLabel);

        _descriptionLabel = new Label { name = "description" };
        _descriptionLabel.AddToClassList("hudtext");
        Add(_descriptionLabel);

        extraContent = new VisualElement();
        extraContent.AddToClassList("tooltip-prop-extra");
        Add(extraContent);
    }

    public static unsafe PropTooltip Create(PropHandle propHandle, bool showCost = false, bool showDescription = false) {
        var tooltip = new PropTooltip();
        PropPrototype prototype = PropPrototypes.instance[propHandle.p->prototypeId];
        tooltip._nameLabel.text = prototype.name;
        tooltip._subtitleLabel.text = prototype.descriptiveType.ToUpper();
        // The cost item's name is looked up even when the cost line will be hidden.
        string costItemName = InventoryItemPrototypes.instance[prototype.craftCostItemId].name;
        // Formats, for example, a cost of 5 as "5 " followed by the item name.
        tooltip._costLabel.text = string.Format("{0} {1}", prototype.craftCost, costItemName);
        // The text is always set, but the line is shown only when the caller asks for it and the
        // cost is above zero.
        tooltip._costLabel.style.display = showCost && prototype.craftCost > 0 ? DisplayStyle.Flex : DisplayStyle.None;
        // A null description becomes an empty string, and the label is shown only when requested
        // and the description is non-empty.
        tooltip._descriptionLabel.text = prototype.description ?? "";
        tooltip._descriptionLabel.style.display = showDescription && !string.IsNullOrEmpty(prototype.description) ? DisplayStyle.Flex : DisplayStyle.None;
        return tooltip;
    }
}
