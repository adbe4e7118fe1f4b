using System.Collections.Generic;
using UnityEngine.UIElements;
using Xunit;

// Every test sets the one PiperMain.p, so they run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// A fresh game world for each test, joined as the start joins it, and ways to read a panel.
/// </summary>
public abstract unsafe class WorldTest {
    protected readonly World world = new World();

    protected WorldTest() {
        PiperMain.p = new PiperMain { game = new Game { world = world } };
    }

    protected void Give(InventoryItemPrototypeId item, int count) {
        world.data.inventory.counts[item] = count;
    }

    /// <summary>
    /// Makes a point elsewhere carrying the fluid and links the input to it.
    /// </summary>
    protected void Feed(ConnectionPoint* input, FluidPrototypeId fluid) {
        PropHandle source = world.createProp(PropPrototypeId.farm);
        ConnectionPoint* output = source.p->getNode(0).p->getConnectionPoint(2);
        output->currentItemType = fluid;
        input->connectedTo = output;
    }

    /// <summary>
    /// The text of every shown label, in tree order.
    /// </summary>
    protected static List<string> Texts(VisualElement element) {
        var texts = new List<string>();
        if (element.style.display == DisplayStyle.None) {
            return texts;
        }
        if (element is Label label) {
            texts.Add(label.text);
        }
        foreach (VisualElement child in element.Children()) {
            texts.AddRange(Texts(child));
        }
        return texts;
    }

    protected static string Text(VisualElement element) {
        return string.Join("|", Texts(element));
    }

    protected static bool Correct(VisualElement element) {
        return element.ClassListContains("status-correct") && !element.ClassListContains("status-incorrect");
    }

    protected static List<T> All<T>(VisualElement element) where T : VisualElement {
        var found = new List<T>();
        foreach (VisualElement child in element.Children()) {
            if (child is T match) {
                found.Add(match);
            }
            found.AddRange(All<T>(child));
        }
        return found;
    }
}
