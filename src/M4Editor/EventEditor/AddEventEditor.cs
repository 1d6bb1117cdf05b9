/*
 * Shows the M4EventData entries of the selected object's M4ObjectDataBase as EventEditor rows, and
 * lets the user add, delete and collapse them. Init reads the current selection once, builds the
 * rows and subscribes Reload to undo and redo; OnDestroy removes those subscriptions. Add and
 * delete replace EventDatas with a changed copy between two RuntimeUndo records, then call Reload.
 * Reload rebuilds all rows when the row count and data count differ, and otherwise refreshes each
 * row.
 */
using System.Collections.Generic;
using System.Linq.Expressions;
using Battlehub.RTCommon;
using Battlehub.RTHandles;
using Battlehub.Utils;
using M4Editor.Components;
using UnityEngine;
using UnityEngine.UI;

namespace M4Editor.EventEditor
{
    public class AddEventEditor : MonoBehaviour
    {
        [SerializeField]
        private EventEditor EventEditor;

        [SerializeField]
        private Button addEventButton;

        [SerializeField]
        private Button collapseButton;

        [SerializeField]
        private Transform panel;

        /// <summary>
        /// Rows in creation order. Reload matches them to EventDatas only by count.
        /// </summary>
        private List<EventEditor> eventEditors = new List<EventEditor>();
        private M4ObjectDataBase objectDataBase;

        /// <summary>
        /// Does nothing when Init found no M4ObjectDataBase on the selection.
        /// </summary>
        private void AddEvent()
        {
            if (objectDataBase == null)
            {
                return;
            }
            System.Reflection.MemberInfo member = Strong.MemberInfo((M4ObjectDataBase x) => x.EventDatas);
            RuntimeUndo.RecordValue(objectDataBase, member);
            RuntimeUndo.Enabled = false;

            M4EventData eventData = new M4EventData();
            // The id is the selected object's name, a fixed suffix and a number. The number starts
            // at the current event count and goes up until EventReplaceName.IsNameRepeat reports
            // no clash. For example, an object named Door with 2 events tries Door plus suffix
            // plus 2, then 3, and so on.
            int count = objectDataBase.EventDatas.Count;
            while (EventReplaceName.IsNameRepeat(RuntimeSelection.activeGameObject.name + "事件" + count.ToString())) count++;
            eventData.event_id = RuntimeSelection.activeGameObject.name + "事件" + count.ToString();

            System.Collections.Generic.List<M4EventData> eventDatas = new System.Collections.Generic.List<M4EventData>(objectDataBase.EventDatas);
            eventDatas.Add(eventData);

            // The row is created here and added to eventEditors, so after EventDatas is assigned
            // the counts match. The Reload below then refreshes rows instead of rebuilding them.
            CreateEditor(eventData);

            objectDataBase.EventDatas = eventDatas;

            RuntimeUndo.Enabled = true;
            RuntimeUndo.RecordValue(objectDataBase, member);
            Reload();
        }

        /// <summary>
        /// Called through a row's DeleteEvent. It removes the first matching entry from a copy
        /// between undo records and destroys the row. The counts then match again, so Reload
        /// refreshes the remaining rows.
        /// </summary>
        private void DeleteEvent(EventEditor eventEditor, M4EventData eventData)
        {
            System.Reflection.MemberInfo member = Strong.MemberInfo((M4ObjectDataBase x) => x.EventDatas);
            RuntimeUndo.RecordValue(objectDataBase, member);

            System.Collections.Generic.List<M4EventData> eventDatas = new System.Collections.Generic.List<M4EventData>(objectDataBase.EventDatas);
            eventDatas.Remove(eventData);
            objectDataBase.EventDatas = eventDatas;

            RuntimeUndo.RecordValue(objectDataBase, member);
            eventEditors.Remove(eventEditor);
            Destroy(eventEditor.gameObject);
            Reload();
        }

        private void CreateEditor(M4EventData eventData)
        {
            EventEditor eventEditor = Instantiate(EventEditor);
            eventEditor.transform.SetParent(panel, false);
            eventEditor.eventData = eventData;
            eventEditor.DeleteEvent += DeleteEvent;
            eventEditor.Init();
            eventEditors.Add(eventEditor);
        }

        /// <summary>
        /// Turns off the expand toggle of every event row and of every command row inside it. Event
        /// data is not changed.
        /// </summary>
        private void Collapse()
        {
            foreach (EventEditor eventEditor in eventEditors)
            {
                eventEditor.expandToggle.isOn = false;
                foreach (CommandEditor commandEditor in eventEditor.addCommandEditor.commandEditors)
                {
                    commandEditor.expandToggle.isOn = false;
                }
            }
        }

        /// <summary>
        /// Must be called with an active selection. If the object has no M4ObjectDataBase, no undo
        /// listener is registered, adding an event does nothing and collapse still works.
        /// </summary>
        public void Init()
        {
            // Listeners are added before the data check, so both buttons are wired even when the
            // object has no M4ObjectDataBase.
            addEventButton.onClick.AddListener(AddEvent);
            collapseButton.onClick.AddListener(Collapse);

            GameObject activeGameObject = RuntimeSelection.activeGameObject;
            objectDataBase = activeGameObject.GetComponent<M4ObjectDataBase>();
            if(objectDataBase == null)
            {
                return;
            }

            // A null list is replaced with an empty one, so later Count and copy calls have a list
            // to work on.
            if (objectDataBase.EventDatas == null)
            {
                objectDataBase.EventDatas = new List<M4EventData>();
            }

            for (int i = 0; i < objectDataBase.EventDatas.Count; i++)
            {
                if (objectDataBase.EventDatas[i] != null)
                {
                    CreateEditor(objectDataBase.EventDatas[i]);
                }
            }

            // Undo and redo can change EventDatas without going through the rows, so Reload runs
            // after each to bring the rows back in line.
            RuntimeUndo.UndoCompleted += Reload;
            RuntimeUndo.RedoCompleted += Reload;
        }

        public void Reload()
        {
            if (eventEditors.Count != objectDataBase.EventDatas.Count)
            {
                foreach (EventEditor eventEditor in eventEditors)
                {
                    Destroy(eventEditor.gameObject);
                }
                eventEditors.Clear();
                for (int i = 0; i < objectDataBase.EventDatas.Count; i++)
                {
                    if (objectDataBase.EventDatas[i] != null)
                    {
                        CreateEditor(objectDataBase.EventDatas[i]);
                    }
                }
            }
            else
            {
                foreach (EventEditor eventEditor in eventEditors)
                {
                    eventEditor.Reload();
                }
            }
        }

        /// <summary>
        /// Unsubscribes from the static undo events so they stop calling Reload on this destroyed
        /// object.
        /// </summary>
        void OnDestroy()
        {
            RuntimeUndo.UndoCompleted -= Reload;
            RuntimeUndo.RedoCompleted -= Reload;
        }
    }
}
