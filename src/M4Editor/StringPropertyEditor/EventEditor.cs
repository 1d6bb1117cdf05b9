/*
 * Collects every non-empty event id from the M4ObjectDataBase components on all scene objects and
 * offers them after the special options. Special options pair a display label with a stored value.
 * Both matching and storing therefore translate such a label through SpecialOption, while ordinary
 * options store their own text. The same event id on several objects appears as several identical
 * entries, and the first match wins. With no match, index 0 is written back, with no fallback to
 * the selected object.
 */
using M4Editor.Components;

using System;
using System.Collections.Generic;

namespace M4Editor.StringPropertyEditor
{
    public class EventEditor : OptionsEditor
    {
        protected override void AddOptions()
        {

            List<UnityEngine.GameObject> allSceneObjs = DataManager.ins.GetAllSceneObjs();
            List<String> ObjsIDList = new List<String>();

            foreach (UnityEngine.GameObject gameObject in allSceneObjs)
            {
                // Objects without an M4ObjectDataBase component are skipped.
                M4ObjectDataBase m4Object = gameObject.GetComponent<M4ObjectDataBase>();
                
                if (m4Object != null)
                {

                    if (m4Object.EventDatas != null)
                    {

                        foreach (M4EventData eventData in m4Object.EventDatas)
                        {
                            if (eventData.event_id != null && eventData.event_id != "")
                                ObjsIDList.Add(eventData.event_id);

                        }

                    }

                }

            }



            dropdown.AddOptions(ObjsIDList);

        }

        protected override void SelectOption()
        {
            dropdown.value = 0;
            for (int i = 0; i < dropdown.options.Count; i++)
            {

                // A label found in SpecialOption is compared by its mapped value, not by its own
                // text. Example: a label "All" mapped to "all" matches DataValue "all" but not
                // "All". An event id that equals a special label is treated as that special
                // option.
                if (SpecialOption.ContainsKey(dropdown.options[i].text))
                {

                    if (SpecialOption[dropdown.options[i].text] == DataValue)
                    {
                        dropdown.value = i;
                        return;
                    }
                }

                else if (dropdown.options[i].text == DataValue)
                {
                    dropdown.value = i;
                    return;
                }

            }
            OnOptionChanged(dropdown.value);
        }

        protected override void OnOptionChanged(int value)
        {
            if (dropdown.options.Count > value)
            {
                // Mirrors the matching in SelectOption, so a special label stores its mapped
                // value.
                if (SpecialOption.ContainsKey(dropdown.options[value].text))
                {
                    DataValue = SpecialOption[dropdown.options[value].text];
                }
                else
                {
                    DataValue = dropdown.options[value].text;
                }
            }
        }


    }
}
