/*
 * Inspector editor for an M4Text value, which holds either literal text or the name of a global
 * value. A reference dropdown picks the mode and toggles between a free-text input and a dropdown
 * of global value names. M4TextReference keys are mapped to display strings through a serialized
 * dictionary, and the selected dropdown label is mapped back to a key by comparing text. Each
 * control change builds a new M4Text and passes it to SetValue. Dropdown changes commit at once,
 * while typing commits only on end of edit.
 */
using RotaryHeart.Lib.SerializableDictionary;
using System;
using System.Linq;
using System.Collections.Generic;
using System.Reflection;
using M4Editor.Components;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Battlehub.RTEditor
{
    [Serializable]
    public class StringOptionDictionary : SerializableDictionaryBase<M4TextReference, string> { }

    public class M4TextEditor : PropertyEditor<M4Text>
    {
        /// <summary>
        /// Keys are the text modes and values are the labels shown in m_ref; reverse lookups match
        /// on label text, so the labels need to be distinct.
        /// </summary>
        [SerializeField,Header("Id:類型, Value:字串值")]
        protected StringOptionDictionary m_ref_keyValue;
        [SerializeField]
        protected Dropdown m_ref;
        [SerializeField]
        protected InputField m_input;
        [SerializeField]
        protected Dropdown m_value;

        protected override void AwakeOverride()
        {
            base.AwakeOverride();
            m_ref.onValueChanged.AddListener(OnRefValueChanged);
            m_input.onValueChanged.AddListener(OnInputValueChanged);
            m_input.onEndEdit.AddListener(OnEndEdit);
            m_value.onValueChanged.AddListener(OnValueChanged);
        }

        protected override void OnDestroyOverride()
        {
            base.OnDestroyOverride();

            if (m_ref != null)
            {
                m_ref.onValueChanged.RemoveListener(OnRefValueChanged);
            }

            if (m_input != null)
            {
                m_input.onValueChanged.RemoveListener(OnInputValueChanged);
                m_input.onEndEdit.RemoveListener(OnEndEdit);
            }

            if (m_value != null)
            {
                m_value.onValueChanged.RemoveListener(OnValueChanged);
            }
        }

        protected override void InitOverride(object target, MemberInfo memberInfo, string label = null)
        {
            // The reference options are listed in the dictionary's value order; option indexes are
            // later turned back into keys by label, not by position.
            List<Dropdown.OptionData> option = new List<Dropdown.OptionData>();
            string[] all_value = m_ref_keyValue.Values.ToArray();
            for (int i = 0; i< all_value.Length; i++)
            {
                option.Add(new Dropdown.OptionData(all_value[i]));
            }
            m_ref.options = option;

            // Both option lists are filled before the base initialization runs.
            SetValueOptions();

            base.InitOverride(target, memberInfo, label);
        }

        protected override void SetInputField(M4Text value)
        {
            for (int i = 0; i < m_ref.options.Count; i++)
            {
                // An assignment to m_ref.value that changes it fires OnRefValueChanged, which
                // writes and commits a value built from the current controls.
                if (m_ref_keyValue[value.reference] == m_ref.options[i].text)
                {
                    if (m_ref.value != i)
                    {
                        m_ref.value = i;
                        break;
                    }
                    break;
                }
            }
            SwitchField(value.reference);
            if (m_input.text != value.text)
            {
                m_input.text = value.text;
            }

            // Falls back to index 0, the None entry, when the text matches no global value name.
            int index = 0;
            for (int i = 0; i < m_value.options.Count; i++)
            {
                if (m_value.options[i].text == value.text)
                {
                    index = i;
                    break;
                }
            }

            if (m_value.value != index)
            {
                m_value.value = index;
            }
        }

        protected virtual void OnRefValueChanged(int value)
        {
            M4Text m4Text = new M4Text();
            // If no label matches, reference keeps its default; if labels repeat, the last
            // matching key wins.
            foreach (M4TextReference key in m_ref_keyValue.Keys.ToArray())
            {
                if (m_ref_keyValue[key] == m_ref.options[value].text)
                {
                    m4Text.reference = key;
                }
            }
            SwitchField(m4Text.reference);
            switch (m4Text.reference)
            {
                case M4TextReference.text:
                    m4Text.text = m_input.text;
                    break;
                case M4TextReference.value:
                    // SetValueOptions always adds None first, so once initialized this list is not
                    // empty.
                    if (m_value.options.Count != 0)
                    {
                        m4Text.text = m_value.options[m_value.value].text;
                    }
                    break;
            }
            SetValue(m4Text);
            EndEdit(true);
        }

        /// <summary>
        /// Stores the value on every keystroke but does not commit; OnEndEdit commits.
        /// </summary>
        protected virtual void OnInputValueChanged(string value)
        {
            M4Text m4Text = new M4Text();
            foreach (M4TextReference key in m_ref_keyValue.Keys.ToArray())
            {
                if (m_ref_keyValue[key] == m_ref.options[m_ref.value].text)
                {
                    m4Text.reference = key;
                }
            }
            m4Text.text = value;
            SetValue(m4Text);
        }

        protected virtual void OnValueChanged(int value)
        {
            M4Text m4Text = new M4Text();
            foreach (M4TextReference key in m_ref_keyValue.Keys.ToArray())
            {
                if (m_ref_keyValue[key] == m_ref.options[m_ref.value].text)
                {
                    m4Text.reference = key;
                }
            }
            // In text mode the value dropdown is hidden and its changes are ignored.
            if (m4Text.reference == M4TextReference.text)
            {
                return;
            }
            m4Text.text = m_value.options[m_value.value].text;
            SetValue(m4Text);
            EndEdit(true);
        }

        protected virtual void OnEndEdit(string value)
        {
            // Writes back the value the editor actually holds, so the field shows what was stored.
            M4Text realValue = GetValue();
            m_input.text = realValue.text;
            EndEdit(true);
        }

        protected virtual void OnEndDrag()
        {
            EndEdit(true);
        }

        protected override void ReloadOverride()
        {
            // The global value list can change between reloads, so its options are rebuilt before
            // the base reload runs.
            SetValueOptions();
            base.ReloadOverride();
        }

        private void SwitchField(M4TextReference reference)
        {
            switch (reference)
            {
                case M4TextReference.text:
                    m_input.gameObject.SetActive(true);
                    m_value.gameObject.SetActive(false);
                    break;
                case M4TextReference.value:
                    m_input.gameObject.SetActive(false);
                    m_value.gameObject.SetActive(true);
                    break;
            }
        }

        private void SetValueOptions()
        {
            // Index 0 is always None, and global value names follow in list order; a null list
            // leaves only None.
            List<M4GlobalValueData> global_Values = DataManager.ins.EditM4.global_values;
            List<Dropdown.OptionData> option = new List<Dropdown.OptionData>();
            option.Add(new Dropdown.OptionData("None"));
            if (global_Values != null)
            {
                foreach (M4GlobalValueData m4Value in global_Values)
                {
                    option.Add(new Dropdown.OptionData(m4Value.value_name));
                }
            }
            m_value.options = option;
        }
    }
}
