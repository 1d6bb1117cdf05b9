/*
 * Binds ConditionContent slots to string property editors over an M4ConditionData, with Init
 * storing the data and then wiring each slot in order. A Tagert slot edits the single target
 * string and writes it straight through with no undo record. Value and MultiValue slots edit the
 * values list with padding, tail slicing and before/after undo records, in the same way as the
 * command variant. Reload is not overridden, so the base no-op applies.
 */
namespace M4Editor
{
    using System.Collections.Generic;
    using Battlehub.RTCommon;
    using Battlehub.Utils;
    using UnityEngine;
    using LORNEZO.M4Editor;

    public class ConditionContentEditor : ContentEditor<M4ConditionData, ConditionContent>
    {
        [SerializeField]
        protected List<ConditionContent> contents;

        public override void Init(M4ConditionData data)
        {
            this.data = data;

            foreach (var content in contents)
            {
                InitContent(content);
            }

        }

        protected virtual void InitContent(ConditionContent content)
        {
            switch (content.contentType)
            {
                // The target is one string, so there is no index and no padding. The handler
                // assigns it without recording undo.
                case ConditionContentType.Tagert:
                    ((StringPropertyEditor.PropertyEditor)content.editor).OnValueChangedEvent += (value) =>
                    {
                        data.target = value;
                    };
                    ((StringPropertyEditor.PropertyEditor)content.editor).Init(data.target, content.labelName);
                    break;

                case ConditionContentType.Value:
                    // Adds empty strings until values[index] exists, so Init below can read it.
                    while (data.values.Count <= content.index)
                    {
                        data.values.Add("");
                    }
                    ((StringPropertyEditor.PropertyEditor)content.editor).OnValueChangedEvent += (value) =>
                    {
                        var memberInfo = Strong.MemberInfo((M4ConditionData x) => x.values);

                        // The member is recorded around the assignment of a fresh copy, so undo
                        // restores the earlier list object.
                        RuntimeUndo.RecordValue(data, memberInfo);
                        var recoeds = new List<string>(data.values);
                        recoeds[content.index] = value;
                        data.values = recoeds;
                        RuntimeUndo.RecordValue(data, memberInfo);
                    };
                    ((StringPropertyEditor.PropertyEditor)content.editor).Init(data.values[content.index], content.labelName);
                    break;

                case ConditionContentType.MultiValue:
                    ((StringPropertyEditor.BaseEditor<List<string>>)content.editor).OnValueChangedEvent += (values) =>
                    {
                        var memberInfo = Strong.MemberInfo((M4ConditionData x) => x.values);
                        RuntimeUndo.RecordValue(data, memberInfo);

                        var recoeds = new List<string>();

                        // Keeps the entries before index and then appends the editor's list. For
                        // example, index 1, values [a,b,c] and editor [x] give [a,x].
                        for (int i = 0; i < content.index; i++)
                        {
                            recoeds.Add(data.values[i]);
                        }

                        recoeds.AddRange(values);

                        data.values = recoeds;

                        RuntimeUndo.RecordValue(data, memberInfo);

                    };
                    // Pads values to at least index entries so RemoveRange has enough to remove.
                    while (data.values.Count < content.index)
                    {
                        data.values.Add("");
                    }
                    // The editor is given only the entries from index onward. For example, index 2
                    // on [a,b,c,d] shows [c,d].
                    List<string> outData = new List<string>(data.values);
                    outData.RemoveRange(0, content.index);
                    ((StringPropertyEditor.BaseEditor<List<string>>)content.editor).Init(outData, content.labelName);
                    break;
            }

        }

        /// <summary>
        /// Clears and destroys every slot's editor. The condition data is not modified.
        /// </summary>
        public override void Clear()
        {
            foreach (var content in contents)
            {
                content.editor.Clear();
                UnityEngine.Object.Destroy(content.editor.gameObject);
            }
        }

    }
}
