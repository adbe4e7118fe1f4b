/*
 * A UI element that shows an upgrade's name, item and description in labels, plus a
 * fluid-connection status row that stays hidden until a node is required. The three string
 * properties read and write those labels by name lookup, so they depend on the labels the
 * constructor adds. SetActive swaps between the active and inactive style classes, SetNodeRequired
 * shows or hides the status row, and SetNodeStatus rewrites its fluid, message and correctness.
 */
using UnityEngine;
using UnityEngine.UIElements;

public class UpgradeStatusElement : VisualElement {

    /// <summary>
    /// Each property looks up its label by name on every access, so a name changed in the
    /// constructor but not here makes Q return null and the accessor throw.
    /// </summary>
    public string upgradeName {
        get { return this.Q<Label>("upgrade-name").text; }
        set { this.Q<Label>("upgrade-name").text = value; }
    }

    public string itemName {
        get { return this.Q<Label>("upgrade-item").text; }
        set { this.Q<Label>("upgrade-item").text = value; }
    }

    public string upgradeDesc {
        get { return this.Q<Label>("upgrade-desc").text; }
        set { this.Q<Label>("upgrade-desc").text = value; }
    }

    bool _active;
    bool _initialized;

    ConnectionPointStatusElement _nodeStatus;

    public UpgradeStatusElement() {
        var mainRow = new VisualElement();
        mainRow.AddToClassList("upgrade-main-row");
        Add(mainRow);
        mainRow.Add(new Label { name = "upgrade-name" });
        mainRow.Add(new Label { name = "upgrade-item" });
        Add(new Label { name = "upgrade-desc" });

        _nodeStatus = new ConnectionPointStatusElement();
        _nodeStatus.AddToClassList("tooltip-input-item");
        _nodeStatus.AddToClassList("upgrade-node-status");
        _nodeStatus.direction = "Fluid";
        _nodeStatus.fluid = "Fluid";
        _nodeStatus.msg = "Not Connected";
        _nodeStatus.SetCorrectness(false);
        // Starts hidden with a disconnected, incorrect default until SetNodeRequired(true) shows
        // it.
        _nodeStatus.style.display = DisplayStyle.None;
        Add(_nodeStatus);
    }

    public void SetActive(bool active) {
        // _initialized lets the first call through even when active matches the default false, so
        // a new element always receives one of the two classes.
        if (active == _active && _initialized)
            return;
        // Both classes are removed before the add so exactly one remains.
        RemoveFromClassList("upgrade-active");
        RemoveFromClassList("upgrade-inactive");
        AddToClassList(active ? "upgrade-active" : "upgrade-inactive");
        _active = active;
        _initialized = true;
    }

    public void SetNodeRequired(bool required) {
        _nodeStatus.style.display = required ? DisplayStyle.Flex : DisplayStyle.None;
    }

    public void SetNodeStatus(string fluidName, string status, bool correct) {
        _nodeStatus.fluid = fluidName;
        _nodeStatus.msg = status;
        _nodeStatus.SetCorrectness(correct);
    }

    public new class UxmlFactory : UxmlFactory<UpgradeStatusElement> { }
}
