/*
 * Shows one event-editor panel for the current runtime selection. The panel lives in a static
 * field shared by every EventWindow, so the static Reload can reach it. It is rebuilt when the
 * selection changes, when the window is enabled and when the tab toggle turns on. It is destroyed
 * when the window is disabled, when the toggle turns off or when the selection becomes empty.
 * While something is selected and no panel exists, each frame retries creation.
 */
using M4Editor;
using M4Editor.Components;
using Battlehub.RTCommon;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace Battlehub.RTEditor
{
    public class EventWindow : RuntimeEditorWindow
    {
        public M4Editor.EventEditor.AddEventEditor EventEditor;
        public Transform Panel;
        public Toggle tabToggle;

        /// <summary>
        /// Static, so every window instance and Reload see the same panel; a second window's
        /// CreateEditor destroys the first window's panel.
        /// </summary>
        private static M4Editor.EventEditor.AddEventEditor m_editor;

        // 在第一幀執行前呼叫
        protected override void AwakeOverride()
        {
            base.AwakeOverride();

            if (EventEditor == null)
            {
                Debug.LogError("EventEditor is not set");
            }

            // Only the selection handler is unsubscribed in OnDestroyOverride; the tab toggle
            // listener is left registered.
            RuntimeSelection.SelectionChanged += OnRuntimeSelectionChanged;
            tabToggle.onValueChanged.AddListener(OnTabChanged);
        }

        //每一幀都會被呼叫
        protected override void UpdateOverride()
        {
            base.UpdateOverride();

            if (RuntimeSelection.activeObject == null)
            {
                if (m_editor != null)
                {
                    Destroy(m_editor.gameObject);
                }
            }
            else
            {
                // CreateEditor can return without building a panel, so while its conditions fail
                // this branch calls it again on every frame.
                if (m_editor == null)
                {
                    CreateEditor();
                }
            }
        }

        private void OnEnable()
        {
            CreateEditor();
        }

        private void OnDisable()
        {
            if (m_editor != null)
            {
                Destroy(m_editor.gameObject);
            }
        }

        protected override void OnDestroyOverride()
        {
            base.OnDestroyOverride();

            RuntimeSelection.SelectionChanged -= OnRuntimeSelectionChanged;
        }

        private void OnRuntimeSelectionChanged(UnityEngine.Object[] unselectedObjects)
        {
            CreateEditor();
        }

        private void CreateEditor()
        {
            // The old panel is removed before any check, so any failed condition below leaves no
            // panel at all.
            if (m_editor != null)
            {
                Destroy(m_editor.gameObject);
            }

            if (!tabToggle.isOn)
            {
                return;
            }

            if (RuntimeSelection.activeObject == null)
            {
                return;
            }

            // Null entries are ignored, so for example a selection of two objects, one of them
            // destroyed, still counts as a single object.
            if (RuntimeSelection.objects.Where(o => o != null).ToArray().Length != 1)
            {
                return;
            }

            if (RuntimeSelection.activeGameObject == null)
            {
                return;
            }

            if (RuntimeTools.SpawnPrefab != null)
            {
                return;
            }

            if (RuntimeSelection.activeGameObject.GetComponent<ExposeToEditor>() == null)
            {
                return;
            }

            if(RuntimeSelection.activeGameObject.GetComponent<M4ObjectDataBase>() == null)
            {
                return;
            }

            // Undo recording is turned off around instantiation and Init, and turned back on
            // afterwards.
            RuntimeUndo.Enabled = false;
            m_editor = Instantiate(EventEditor);
            m_editor.transform.SetParent(Panel, false);
            m_editor.Init();
            RuntimeUndo.Enabled = true;
        }

        private void OnTabChanged(bool value)
        {
            if(value)
            {
                CreateEditor();
            }
            else
            {
                if (m_editor != null)
                {
                    Destroy(m_editor.gameObject);
                }
            }
        }

        /// <summary>
        /// Does nothing when no panel exists, for example when the tab is off or the selection does
        /// not qualify.
        /// </summary>
        public static void Reload()
        {
            if(m_editor != null)
            {
                m_editor.Reload();
            }
        }
    }
}
