/*
 * Binds up to two optional string editors to an M4GlobalValueData, one for value and one for
 * format. Each is wired only when its editor is assigned. Changes are written straight to the data
 * without undo records. Clear tears down whichever editors exist.
 */
namespace M4Editor
{
    using Battlehub.RTCommon;
    using Battlehub.Utils;
    using UnityEngine;

    public class GlobalValueContentEditor : ContentEditor<M4GlobalValueData, GlobalValueContent>
    {
        [SerializeField]
        protected GlobalValueContent valueEditor;
        [SerializeField]
        protected GlobalValueContent formatEditor;

        public override void Init(M4GlobalValueData data)
        {
            this.data = data;

            // An unassigned editor is skipped, so a prefab may provide only one of the two fields.
            if (valueEditor.editor != null)
            {
                ((StringPropertyEditor.PropertyEditor)valueEditor.editor).OnValueChangedEvent += (value) =>
                {

                    data.value = value;

                };
                ((StringPropertyEditor.PropertyEditor)valueEditor.editor).Init(data.value, valueEditor.labelName);
            }

            // Same wiring as above, but the format editor reads and writes data.format.
            if (formatEditor.editor != null)
            {
                ((StringPropertyEditor.PropertyEditor)formatEditor.editor).OnValueChangedEvent += (value) =>
                {

                    data.format = value;

                };
                ((StringPropertyEditor.PropertyEditor)formatEditor.editor).Init(data.format, formatEditor.labelName);
            }
        }

        /// <summary>
        /// Uses the same null checks as Init, so only the editors that were wired are cleared and
        /// destroyed.
        /// </summary>
        public override void Clear()
        {
            if (valueEditor.editor != null)
            {
                valueEditor.editor.Clear();
                UnityEngine.Object.Destroy(valueEditor.editor.gameObject);
            }

            if (formatEditor.editor != null)
            {
                formatEditor.editor.Clear();
                UnityEngine.Object.Destroy(formatEditor.editor.gameObject);
            }
        }
    }


}
