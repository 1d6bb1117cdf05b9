/*
 * Drives the activity-and-interaction picker that sits between login and the runtime editor. On
 * enable it fills the activity dropdown from Account.ActivityList and resets both choices in
 * Account to null. It then wires the dropdowns so that picking an activity rebuilds the
 * interaction list and picking an interaction records it in Account. OpenEditor checks those
 * Account choices and hands their IDs to M4EditorManager. ShowEditScene then opens the scene,
 * hides this window and shows the runtime editor, while other code shows or hides the single
 * instance through the static IsOpened switch.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Battlehub.RTCommon;
using RotaryHeart.Lib.SerializableDictionary;
using System;

namespace M4Editor
{
    public class SelectInteractionWindow : MonoBehaviour
    {
        /// <summary>
        /// Cached single instance. Awake fills it, and the getter falls back to a search while it
        /// is still null.
        /// </summary>
        static SelectInteractionWindow window = null;
        static SelectInteractionWindow Window
        {
            get
            {
                if (window == null)
                {
                    // FindObjectsOfTypeAll also returns inactive objects and assets. Keeping only
                    // objects whose scene has a name drops prefab assets, so a window that starts
                    // disabled can still be found.
                    window = Resources.FindObjectsOfTypeAll<SelectInteractionWindow>().FirstOrDefault(t => t.gameObject.scene.name != null);
                }
                if (window == null) throw new System.NullReferenceException("No SelectInteractionWindow in the scene.");
                return window;
            }
            set
            {
                window = value;
            }
        }

        public static bool IsOpened
        {
            get { return Window.gameObject.activeSelf; }
            set
            {
                if (Window.gameObject.activeSelf != value)
                    Window.gameObject.SetActive(value);
            }
        }

        [SerializeField] RecentWindow recentWindow;

        [SerializeField] Dropdown activityDropdown;
        [SerializeField] Dropdown interactionDropdown;

        [SerializeField] Button openButton;
        [SerializeField] Button signOutButton;

        #region System

        void Awake()
        {
            Window = this;
        }

        void OnEnable()
        {
            if (recentWindow)
            {
                recentWindow.Init();
            }

            openButton.onClick.AddListener(OpenEditor);
            signOutButton.onClick.AddListener(SignOut);

            SetActivityDropdown();
            interactionDropdown.ClearOptions();
            // Both choices are cleared on every enable, so calling OpenEditor right after the
            // window opens shows the activity prompt until the user picks again.
            Account.UserChooseActivity = null;
            Account.UserChooseInteractive = null;
            activityDropdown.onValueChanged.AddListener(SetEventDropdown);
            interactionDropdown.onValueChanged.AddListener(InteractionItem);
        }

        private void OnDisable()
        {
            openButton.onClick.RemoveListener(OpenEditor);
            signOutButton.onClick.RemoveListener(SignOut);
        }
        #endregion

        public void OpenEditor()
        {
            // Nothing happens while ModuleDataDownload.ins is null. If both choices are set and
            // both IDs are non-negative, the interactive is opened. A negative activity or
            // interaction ID, or no activity, shows the activity prompt. An activity with no
            // interaction shows the interaction prompt.
            if (ModuleDataDownload.ins != null)
            {
                if (Account.UserChooseActivity != null && Account.UserChooseInteractive != null)
                {
                    if (Account.UserChooseActivity.EventID < 0 || Account.UserChooseInteractive.interactive_id < 0)
                    {
                        M4EditorManager.ins.ShowMessage("請選擇活動列表", "確定");
                        return;
                    }
                    M4EditorManager.ins.ShowMessage("取得互動資料中");
                    M4EditorManager.ins.OpenInteractive(Account.UserChooseActivity.EventID, Account.UserChooseInteractive.interactive_id, Account.UserChooseInteractive.interactive_title);
                }
                else if (Account.UserChooseActivity == null)
                {
                    M4EditorManager.ins.ShowMessage("請選擇活動列表", "確定");
                }
                else if (Account.UserChooseInteractive == null)
                {
                    if (Account.UserChooseActivity.EventID < 0)
                    {
                        M4EditorManager.ins.ShowMessage("請選擇活動列表", "確定");
                    }
                    else
                    {
                        M4EditorManager.ins.ShowMessage("請選擇互動列表", "確定");
                    }
                }
            }
        }

        public void ShowEditScene()
        {
            // UserChooseActivity must be set here. If no event in Account.EventList has its
            // EventID, the ?. yields a null event title instead of throwing.
            SceneManager.OpenScene(Account.EventList.Find(e => e.EventID == Account.UserChooseActivity.EventID)?.EventTitle, DataManager.ins.EditM4.InteractiveData.interactive_title);

            Storage.ClearRuntimeEditorAsset();

            // The title is built after OpenScene and reads SceneManager.CurrentEvent and
            // CurrentInteraction, joined with the account ID by " - ".
            ModifyWindowTitle.ReplaceName("M4Editor" + " - " + Account.AccountID + " - " + SceneManager.CurrentEvent + " - " + SceneManager.CurrentInteraction);
            IsOpened = false;
            RuntimeEditorApplication.IsOpened = true;
            RuntimeTools.Current = RuntimeTool.Move;
        }

        void SetActivityDropdown()
        {
            activityDropdown.ClearOptions();
            activityDropdown.AddOptions(Account.ActivityList);
        }

        void SetEventDropdown(int value)
        {
            interactionDropdown.ClearOptions();
            interactionDropdown.AddOptions(Account.Get_InteractionList(value));
            // The interaction choice is cleared after the options change, so an interaction picked
            // under another activity never carries over.
            interactionDropdown.value = 0;
            Account.UserChooseInteractive = null;
        }

        void InteractionItem(int value)
        {
            Account.Set_UserChooseInteractive(value);
        }
        /// <summary>
        /// Selects from code: it rebuilds the interaction list for eventIndex at once, then on the
        /// next frame records interactiveIndex and runs OpenEditor with that choice.
        /// interactiveIndex is an index into the list built from eventIndex.
        /// </summary>
        public void AutoSelect(int eventIndex, int interactiveIndex)
        {
            SetEventDropdown(eventIndex);
            ExeMethod.DelayActionNextFrame(() =>
            {
                InteractionItem(interactiveIndex);
                OpenEditor();
            });
        }

        #region another function
        public void SignOut()
        {
            // Sign-out empties the cached events and both dropdowns before handing control back to
            // the login window.
            Account.EventList.Clear();
            activityDropdown.options.Clear();
            activityDropdown.value = 0;
            interactionDropdown.options.Clear();
            interactionDropdown.value = 0;
            IsOpened = false;
            LoginWindow.IsOpened = true;
        }
        #endregion
    }
}
