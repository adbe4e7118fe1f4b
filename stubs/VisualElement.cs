// Stand-in for Unity's UI Toolkit (UnityEngine.UIElements), which cannot be had outside the engine:
// only the members this project calls, keeping a real element tree with names, classes and display.
using System.Collections.Generic;

namespace UnityEngine.UIElements {
    public enum DisplayStyle {
        Flex,
        None
    }

    public class Style {
        public DisplayStyle display { get; set; }
    }

    public class VisualElement {
        private readonly List<VisualElement> _children = new List<VisualElement>();

        private readonly List<string> _classes = new List<string>();

        public string name { get; set; }

        public Style style { get; } = new Style();

        public void Add(VisualElement child) {
            _children.Add(child);
        }

        public IEnumerable<VisualElement> Children() {
            return _children;
        }

        public void AddToClassList(string className) {
            if (!_classes.Contains(className)) {
                _classes.Add(className);
            }
        }

        public void RemoveFromClassList(string className) {
            _classes.Remove(className);
        }

        public bool ClassListContains(string className) {
            return _classes.Contains(className);
        }

        public IEnumerable<string> GetClasses() {
            return _classes;
        }

        /// <summary>
        /// The first descendant, depth first, of type T with the given name, or null.
        /// </summary>
        public T Q<T>(string name) where T : VisualElement {
            foreach (VisualElement child in _children) {
                if (child is T match && child.name == name) {
                    return match;
                }
                T found = child.Q<T>(name);
                if (found != null) {
                    return found;
                }
            }
            return null;
        }

        public class UxmlFactory : UxmlFactory<VisualElement> { }
    }

    public class Label : VisualElement {
        public string text { get; set; }

        public Label() {
        }

        public Label(string text) {
            this.text = text;
        }
    }

    /// <summary>
    /// Makes the element that a UXML tag of its type stands for, as the UXML loader would.
    /// </summary>
    public class UxmlFactory<T> where T : VisualElement, new() {
        public T Create() {
            return new T();
        }
    }
}
