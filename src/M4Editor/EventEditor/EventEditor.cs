/*
 * Binds one M4EventData to its editor panel: a name field, an enable toggle, a delay field, and
 * the main-condition, sub-condition and command sub-editors. Init fills in missing lists, then
 * gives the same event data to each sub-editor before wiring the UI callbacks. Reload refreshes
 * only those sub-editors. Renames go through EventReplaceName and then EventWindow.Reload, and
 * deletion is reported to the owner through DeleteEvent.
 */
using Battlehub.RTCommon;
using Battlehub.RTEditor;
using Battlehub.UIControls;
using Battlehub.Utils;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace M4Editor.EventEditor
{
    public class EventEditor : MonoBehaviour
    {
        public M4EventData eventData;
        [SerializeField] InputField eventName;
        [SerializeField] Button deleteButton;
        public Toggle expandToggle;
        [SerializeField] Transform panel;

        [SerializeField] BoolEditor enableEditor;

        [SerializeField] MainConditionEditor mainConditionEditor;
        [SerializeField] SubConditionEditor subConditionEditor;

        [SerializeField] FloatEditor delayEditor;

        public AddCommandEditor addCommandEditor;

        public event Action<EventEditor, M4EventData> DeleteEvent;

        /// <summary>
        /// eventData must be set before this is called. The null lists are replaced first because
        /// the sub-editors set up below read them.
        /// </summary>
        public void Init()
        {
            if (eventData.conditions == null)
            {
                eventData.conditions = new List<M4ConditionData>();
            }

            if (eventData.commands == null)
            {
                eventData.commands = new List<M4CommandData>();
            }
            eventName.text = eventData.event_id;
            // The edited field is found by reflection from its name. If the enable or delay member
            // on M4EventData is renamed, GetMember returns an empty array and [0] throws at
            // runtime.
            enableEditor.Init(eventData, typeof(M4EventData).GetMember("enable")[0]
                ,"事件啟用");
            delayEditor.Init(eventData, typeof(M4EventData).GetMember("delay")[0]
                ,"觸發延遲", null,()=> 
                {
                    // This callback keeps the delay non-negative: -1.5 becomes 0, 0 stays 0, and 2
                    // stays 2.
                    eventData.delay = eventData.delay <= 0 ? 0 : eventData.delay;
                });

            // MainConditionEditor reads index 0 directly as the main condition, so an empty list
            // gets a default condition. SubConditionEditor shows the conditions from index 1 on.
            if (eventData.conditions.Count == 0)
                eventData.conditions.Add(new M4ConditionData());

            mainConditionEditor.eventData = eventData;
            mainConditionEditor.Init();
            subConditionEditor.eventData = eventData;
            subConditionEditor.Init();
            addCommandEditor.eventData = eventData;
            addCommandEditor.init();

            expandToggle.onValueChanged.AddListener(OnExpanded);
            deleteButton.onClick.AddListener(OnDeleteEvent);
            eventName.onEndEdit.AddListener(OnEditEnd);
        }

        void OnExpanded(bool value)
        {
            panel.gameObject.SetActive(value);
        }

        void OnDeleteEvent()
        {
            DeleteEvent(this, eventData);
        }

        public void Reload()
        {
            mainConditionEditor.Reload();
            subConditionEditor.Reload();
            addCommandEditor.Reload();
        }

        void OnEditEnd(string newName)
        {
            //為了procedure的正常運作
            //一定要由event觸發改名操作，不能按F2或直接改
            var oldNameStr = eventData.event_id;
            // Ending an edit with unchanged text does no renaming.
            if (oldNameStr == newName) return;
            //確認名字是否重複
            if (EventReplaceName.IsNameRepeat(newName))
            {
                // A name already in use is rejected by restoring the old id in the field, and
                // eventData is left untouched.
                eventName.text = oldNameStr;
                return;
            }

            // event_id is not assigned here; EventReplaceName does the renaming, and the event
            // window is then reloaded to show the result.
            EventReplaceName.ReplaceName(oldNameStr, newName);
            EventWindow.Reload();
        }
    }
}
