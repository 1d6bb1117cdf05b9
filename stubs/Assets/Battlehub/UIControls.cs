// Replacement of the Battlehub runtime editor's Battlehub.UIControls (popup window, item containers), written from its callers.
using System;
using System.Linq;
using UnityEngine;

namespace Battlehub.UIControls
{
    public class PopupWindowArgs
    {
        /// Set by a button's callback to keep the popup open.
        public bool Cancel;
    }

    /// The one open popup: a title, a text or a content object, and up to three buttons (ok, cancel,
    /// alternative). A host or a test presses a button with Press(label) or Press(index).
    public class PopupWindow : MonoBehaviour
    {
        private static PopupWindow current;

        public string Title;
        public string Text;
        public Transform Content;
        private string[] labels = new string[3];
        private PopupWindowAction[] actions = new PopupWindowAction[3];

        public static PopupWindow Current => current;
        public static bool IsOpen => current != null;

        /// Labels of the buttons shown, in their order.
        public string[] Buttons => labels.Where(l => l != null).ToArray();

        public static void Show(string header, string text, string ok = null, PopupWindowAction okAction = null, string cancel = null, PopupWindowAction cancelAction = null, string alt = null, PopupWindowAction altAction = null, float width = 0)
        {
            Open(header, ok, okAction, cancel, cancelAction, alt, altAction, width).Text = text;
        }

        public static void Show(string header, Transform content, string ok = null, PopupWindowAction okAction = null, string cancel = null, PopupWindowAction cancelAction = null, string alt = null, PopupWindowAction altAction = null, float width = 0)
        {
            var popup = Open(header, ok, okAction, cancel, cancelAction, alt, altAction, width);
            popup.Content = content;
            content.SetParent(popup.transform, false);
        }

        /// Shows a text without buttons, or changes the text of the popup that is open.
        public static void Message(string text)
        {
            if (current != null) current.Text = text;
            else Show("", text);
        }

        public static void Hide()
        {
            if (current == null) return;
            Destroy(current.gameObject);
            current = null;
        }

        public static void Press(int index) => current.Click(current.Buttons[index]);

        public static void Press(string label) => current.Click(label);

        private void Click(string label)
        {
            int i = Array.IndexOf(labels, label);
            if (i < 0) throw new ArgumentException("No button " + label + " on the popup");
            var args = new PopupWindowArgs();
            actions[i]?.Invoke(args);
            if (!args.Cancel && current == this) Hide();
        }

        public override string ToString() =>
            "[" + Title + "] " + (Text ?? (Content != null ? Content.name : "")) + " " + string.Join(" ", Buttons.Select(b => "<" + b + ">"));

        private static PopupWindow Open(string header, string ok, PopupWindowAction okAction, string cancel, PopupWindowAction cancelAction, string alt, PopupWindowAction altAction, float width)
        {
            Hide();
            current = new GameObject("PopupWindow").AddComponent<PopupWindow>();
            current.Title = header;
            current.labels = new[] { ok, cancel, alt };
            current.actions = new[] { okAction, cancelAction, altAction };
            Debug.Log("Popup " + current);
            return current;
        }
    }

    public class ItemContainer : MonoBehaviour { }

    public class VirtualizingItemContainer : MonoBehaviour { }
}
