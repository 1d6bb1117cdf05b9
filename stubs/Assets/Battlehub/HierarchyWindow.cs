// Replacement of the Battlehub runtime editor's hierarchy window (Battlehub.RTEditor), written from its callers: one row per
// object exposed to the editor; a click on a row selects the object, and a name typed into its row renames it as the project's
// change of Battlehub does: refused when ObjectReplaceName finds the name in use, else every reference follows and the event window is reloaded, as the project's event rename does.
using System.Linq;
using Battlehub.RTCommon;
using M4Editor;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Battlehub.RTEditor
{
    public class HierarchyWindow : RuntimeEditorWindow
    {
        private GameObject[] shown = new GameObject[0];

        protected override void AwakeOverride() => WindowType = RuntimeWindowType.Hierarchy;

        private void LateUpdate()
        {
            // The list is refreshed twice a second, not every frame.
            if (Time.frameCount % 30 != 0) return;
            var exposed = FindObjectsOfType<ExposeToEditor>().Select(e => e.gameObject).ToArray();
            if (exposed.SequenceEqual(shown) && shown.Zip(transform.Cast<Transform>(), (g, row) => RowName(g) == row.name).All(same => same)) return;
            foreach (Transform row in transform) Destroy(row.gameObject);
            shown = exposed;
            foreach (var go in exposed)
            {
                var row = new GameObject(RowName(go), typeof(RectTransform));
                row.transform.SetParent(transform, false);
                row.AddComponent<HierarchyRow>().Target = go;
                var field = row.AddComponent<InputField>();
                field.SetTextWithoutNotify(go.name);
                field.onEndEdit.AddListener(name => Rename(go, field, name));
            }
        }

        /// A row is named after its object but not as it, so that finding the object by name never finds its row.
        private static string RowName(GameObject go) => "Item:" + go.name;

        private static void Rename(GameObject go, InputField field, string newName)
        {
            string oldName = go.name;
            if (newName == oldName) return;
            if (string.IsNullOrEmpty(newName) || ObjectReplaceName.IsNameRepeat(newName))
            {
                field.SetTextWithoutNotify(oldName);
                return;
            }
            ObjectReplaceName.ReplaceName(oldName, newName);
            M4EditorManager.ins.SetName(go, newName);
            EventWindow.Reload();
        }
    }

    public class HierarchyRow : MonoBehaviour, IPointerClickHandler
    {
        public GameObject Target;

        public void OnPointerClick(PointerEventData eventData) => RuntimeSelection.Select(Target, new Object[] { Target });
    }
}
