using UnityEngine.UIElements;

/// <summary>
/// Base of the HUD's hover panels.
/// </summary>
public class TooltipElement : VisualElement {
}
