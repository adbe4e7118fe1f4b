using UnityEngine.UIElements;

/// <summary>
/// One need row: a title and its status, marked correct or not by a state class.
/// </summary>
public class StatusElement : VisualElement {
    public string title {
        get { return this.Q<Label>("status-title").text; }
        set { this.Q<Label>("status-title").text = value; }
    }

    public string status {
        get { return this.Q<Label>("status-status").text; }
        set { this.Q<Label>("status-status").text = value; }
    }

    public StatusElement() {
        Add(new Label { name = "status-title" });
        Add(new Label { name = "status-status" });
    }

    public void SetCorrectness(bool correct) {
        MarkCorrectness(this, correct);
    }

    /// <summary>
    /// Shared with ConnectionPointStatusElement, so both rows mark correctness with the same classes.
    /// </summary>
    public static void MarkCorrectness(VisualElement element, bool correct) {
        element.RemoveFromClassList("status-correct");
        element.RemoveFromClassList("status-incorrect");
        element.AddToClassList(correct ? "status-correct" : "status-incorrect");
    }
}
