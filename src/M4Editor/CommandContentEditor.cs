/*
 * Binds the inspector-configured CommandContent slots to string property editors that read and
 * write the targets and values lists of an M4CommandData. Init stores the data object and prepares
 * each slot in turn. For each slot it pads the list so the slot's index exists, subscribes a
 * change handler, and then seeds the editor with the current value. Reload pushes the current
 * lists back into the editors without subscribing again, so it relies on the data stored by Init.
 * Each handler records the member with RuntimeUndo before and after it assigns a new list, so the
 * list recorded before the edit is never the object that gets changed.
 */
namespace M4Editor
{
    using System.Collections.Generic;
    using Battlehub.RTCommon;
    using Battlehub.Utils;
    using UnityEngine;
    using LORNEZO.M4Editor;

    public class CommandContentEditor : ContentEditor<M4CommandData, CommandContent>
    {
        /// <summary>
        /// Each slot pairs an editor with a content type and an index into targets or values, and
        /// is processed in list order.
        /// </summary>
        [SerializeField]
        protected List<CommandContent> contents;

        public override void Init(M4CommandData data)
        {
            this.data = data;

            foreach (var content in contents)
            {
                InitContent(content);
            }
        }

        protected virtual void InitContent(CommandContent content)
        {
            switch (content.contentType)
            {
                case CommandContentType.Tagert:
                    // Pads with empty strings until index is valid. For example, index 2 on a
                    // one-entry list adds two entries, so the Init call below can read
                    // targets[index].
                    while (data.targets.Count <= content.index)
                    {
                        data.targets.Add("");
                    }
                    ((StringPropertyEditor.PropertyEditor)content.editor).OnValueChangedEvent += (value) =>
                    {
                        // The member is recorded before and after the assignment, so one edit
                        // undoes back to the previous list.
                        var memberInfo = Strong.MemberInfo((M4CommandData x) => x.targets);

                        RuntimeUndo.RecordValue(data, memberInfo);
                        // A copy is changed instead of the current list, so the list captured by
                        // the first record keeps its old contents.
                        var recoeds = new List<string>(data.targets);
                        recoeds[content.index] = value;

                        data.targets = recoeds;
                        RuntimeUndo.RecordValue(data, memberInfo);
                    };
                    ((StringPropertyEditor.PropertyEditor)content.editor).Init(data.targets[content.index], content.labelName);
                    break;

                // The multi editor edits the whole targets list and ignores index. Its handler
                // assigns the editor's list directly.
                case CommandContentType.MultiTarget:
                    ((StringPropertyEditor.MultiEditor)content.editor).OnValueChangedEvent += (values) =>
                    {
                        var memberInfo = Strong.MemberInfo((M4CommandData x) => x.targets);

                        RuntimeUndo.RecordValue(data, memberInfo);

                        data.targets = values;
                        RuntimeUndo.RecordValue(data, memberInfo);
                    };
                    ((StringPropertyEditor.MultiEditor)content.editor).Init(data.targets, content.labelName);
                    break;

                case CommandContentType.Value:
                    // Same padding as for targets, so values[index] exists before the editor is
                    // seeded.
                    while (data.values.Count <= content.index)
                    {
                        data.values.Add("");
                    }
                    ((StringPropertyEditor.PropertyEditor)content.editor).OnValueChangedEvent += (value) =>
                    {

                        var memberInfo = Strong.MemberInfo((M4CommandData x) => x.values);

                        RuntimeUndo.RecordValue(data, memberInfo);
                        var recoeds = new List<string>(data.values);
                        recoeds[content.index] = value;
                        data.values = recoeds;

                        RuntimeUndo.RecordValue(data, memberInfo);

                    };
                    ((StringPropertyEditor.PropertyEditor)content.editor).Init(data.values[content.index], content.labelName);
                    break;

                // The handler keeps values[0..index) and appends the editor's list. For example,
                // with index 2, values [a,b,c,d] and editor output [x,y], the result is [a,b,x,y].
                case CommandContentType.MultiValue:
                    ((StringPropertyEditor.BaseEditor<List<string>>)content.editor).OnValueChangedEvent += (values) =>
                    {

                        var memberInfo = Strong.MemberInfo((M4CommandData x) => x.values);

                        RuntimeUndo.RecordValue(data, memberInfo);

                        var recoeds = new List<string>();

                        for (int i = 0; i < content.index; i++)
                        {
                            recoeds.Add(data.values[i]);
                        }

                        recoeds.AddRange(values);

                        data.values = recoeds;

                        RuntimeUndo.RecordValue(data, memberInfo);

                    };
                    // The multi editor sees only the tail starting at index. Pads values to at
                    // least index entries so RemoveRange has enough to remove.
                    while (data.values.Count < content.index)
                    {
                        data.values.Add("");
                    }
                    // Works on a copy and drops the first index entries. For example, values
                    // [a,b,c] with index 1 gives the editor [b,c].
                    List<string> outData = new List<string>(data.values);
                    outData.RemoveRange(0, content.index);
                    ((StringPropertyEditor.BaseEditor<List<string>>)content.editor).Init(outData, content.labelName);
                    break;
            }

        }

        /// <summary>
        /// Re-reads the current lists into every editor, for example after undo has swapped a list.
        /// Unlike Init it does not pad, so each slot's index must still be in range.
        /// </summary>
        public override void Reload()
        {
            foreach (var content in contents)
            {
                switch (content.contentType)
                {
                    case CommandContentType.Tagert:
                        ((StringPropertyEditor.PropertyEditor)content.editor).Reload(data.targets[content.index]);
                        break;

                    case CommandContentType.MultiTarget:
                        ((StringPropertyEditor.MultiEditor)content.editor).Reload(data.targets);
                        break;

                    case CommandContentType.Value:
                        ((StringPropertyEditor.PropertyEditor)content.editor).Reload(data.values[content.index]);
                        break;

                    case CommandContentType.MultiValue:
                        // Same tail slicing as Init: the editor receives the entries from index
                        // onward.
                        var outData = new List<string>(data.values);
                        outData.RemoveRange(0, content.index);
                        ((StringPropertyEditor.BaseEditor<List<string>>)content.editor).Reload(outData);
                        break;
                }

            }
        }

        /// <summary>
        /// Clears each editor and destroys its GameObject. The data lists are left as they are.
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
