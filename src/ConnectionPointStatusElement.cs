using UnityEngine.UIElements;

/// <summary>
/// One fluid connection's row: its direction, fluid and message, marked correct or not by a state
/// class.
/// </summary>
public class ConnectionPointStatusElement : VisualElement {
    public string direction {
        get { return this.Q<Label>("connection-direction").text; }
        set { this.Q<Label>("connection-direction").text = value; }
    }

    public string fluid {
        get { return this.Q<Label>("connection-fluid").text; }
        set { this.Q<Label>("connection-fluid").text = value; }
    }

    public string msg {
        get { return this.Q<Label>("connection-msg").text; }
        set { this.Q<Label>("connection-msg").text = value; }
    }

    public ConnectionPointStatusElement() {
        Add(new Label { name = "connection-direction" });
        Add(new Label { name = "connection-fluid" });
        Add(new Label { name = "connection-msg" });
    }

    public void SetCorrectness(bool correct) {
        StatusElement.MarkCorrectness(this, correct);
    }
}
