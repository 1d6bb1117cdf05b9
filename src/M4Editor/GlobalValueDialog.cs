/*
 * Lists the global values as editor rows. Init builds a row for each entry of globalValueDataList,
 * and AddGlobalValue appends a new value with a unique name. Each row's events drive renaming and
 * deletion, which update the shared list.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace M4Editor
{
    public class GlobalValueDialog : MonoBehaviour
    {
        [SerializeField]
        GlobalValueEditor globalValueEditor;
        [SerializeField]
        Transform content;

        [HideInInspector]
        public List<M4GlobalValueData> globalValueDataList;

        public void Init()
        {
            foreach(M4GlobalValueData data in globalValueDataList)
            {
                CreateEditor(data);
            }
        }

        public void AddGlobalValue()
        {
            M4GlobalValueData data = new M4GlobalValueData();
            // Numbering starts at the list count and rises until the name is free: with 3 values
            // it tries 新變數3, then 新變數4, and so on.
            int i = globalValueDataList.Count;
            string newName = "新變數";
            while (ValueReplaceName.IsNameRepeat(newName + i.ToString()))
            {
                i++;
            }
            data.value_name = newName + i.ToString();
            globalValueDataList.Add(data);
            CreateEditor(data);
        }

        void CreateEditor(M4GlobalValueData data)
        {
            GlobalValueEditor editor = Instantiate(globalValueEditor);
            editor.transform.SetParent(content,false);
            editor.globalValueData = data;
            editor.DeleteEvent += OnDeleteGlobalValue;
            editor.NameChangeEvent += OnNameChange;
            editor.Init();
        }

        void OnNameChange(GlobalValueEditor editor, string newName)
        {
            string oldName = editor.globalValueData.value_name;
            // A repeated or empty name is rejected by writing the old name back, which resets both
            // the input field and the data. Otherwise both names go to
            // ValueReplaceName.ReplaceName.
            if (ValueReplaceName.IsNameRepeat(newName) || newName == "")
            {
                editor.GlobalValueName = oldName;
                return;
            }
            ValueReplaceName.ReplaceName(oldName, newName);
        }

        void OnDeleteGlobalValue(GlobalValueEditor editor)
        {
            // The data is removed before the row is destroyed, so the list no longer holds the
            // value.
            globalValueDataList.Remove(editor.globalValueData);
            Destroy(editor.gameObject);
        }
    }
}
