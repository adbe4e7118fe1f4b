/*
 * Builds a read-only tooltip for a slot crafter recipe. It shows a heading with the output name
 * and amount, then the output's description if it has one, a divider, and label/value rows for the
 * input cost, the required fluid and the craft time. All content is fixed when Create runs, and
 * nothing updates it afterward.
 */
using UnityEngine;
using UnityEngine.UIElements;

public class RecipeTooltip : TooltipElement {
    public static RecipeTooltip Create(SlotCrafterRecipe recipe) {
        var tooltip = new RecipeTooltip();
        tooltip.AddToClassList("crafter-recipe-panel");
        InventoryItemPrototype output = InventoryItemPrototypes.instance[recipe.outputId];

        var headingRow = new VisualElement();
        headingRow.AddToClassList("crafter-recipe-heading-row");
        // For example, an output amount of 2 gives a heading of the output name followed by " x2".
        var heading = new Label(string.Format("{0} x{1}", output.name, recipe.outputAmount)) { name = "heading" };
        heading.AddToClassList("hudtext-large");
        headingRow.Add(heading);
        var subtitle = new Label("RECIPE");
        subtitle.AddToClassList("tooltip-subtitle");
        headingRow.Add(subtitle);
        tooltip.Add(headingRow);

        if (!string.IsNullOrEmpty(output.description)) {
            var description = new Label(output.description) { name = "description" };
            description.AddToClassList("hudtext");
            tooltip.Add(description);
        }

        var rule = new VisualElement();
        rule.AddToClassList("tooltip-rule");
        tooltip.Add(rule);

        // The cost row is omitted when the recipe has no input item, and the fluid row is likewise
        // omitted when no fluid is required.
        if (recipe.inputId != InventoryItemPrototypeId.none) {
            InventoryItemPrototype input = InventoryItemPrototypes.instance[recipe.inputId];
            tooltip.AddStatRow("Cost:", string.Format("{0} x{1}", input.name, recipe.inputAmount));
        }
        if (recipe.requiredFluid != FluidPrototypeId.none) {
            // The fluid is shown by its enum name, not by a display name.
            tooltip.AddStatRow("Fluid:", recipe.requiredFluid.ToString());
        }
        // craftTime is divided by 60 to give the seconds shown, which the format rounds to whole
        // seconds. For example, 100 becomes 1.67 and is shown as "2s".
        float seconds = recipe.craftTime / 60f;
        tooltip.AddStatRow("Craft time:", string.Format("{0:F0}s", seconds));
        return tooltip;
    }

    /// <summary>
    /// Appends a row holding a label and a value to the end of the tooltip, so rows appear in the
    /// order they were added.
    /// </summary>
    private void AddStatRow(string label, string value) {
        var row = new VisualElement();
        row.AddToClassList("crafter-recipe-stat");
        row.Add(new Label(label) { name = "stat-label" });
        row.Add(new Label(value) { name = "stat-value" });
        Add(row);
    }
}
