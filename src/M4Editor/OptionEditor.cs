/*
 * Generic dropdown that walks a tree of option nodes, with every level sharing one data object.
 * Each level lists a node's option names and creates the content editor attached to the selected
 * option. If that option has a child node, the level also instantiates another editor from
 * optionEditorPrefab for it. All of these are placed as siblings under the same parent transform.
 * InitEditor uses the first entry of a selection path and passes the rest down. When the dropdown
 * changes, the level destroys its descendants, lets the subclass Clear the data, and rebuilds with
 * option 0 at every lower level.
 */
namespace M4Editor
{
    using System.Collections.Generic;
    using UnityEngine;
    using LORNEZO.M4Editor;


    public abstract class OptionEditor<EnumType, Content, ContentEditor, Node, Data, InputData, Self> : MonoBehaviour
       where Content : BaseContent
       where ContentEditor : M4Editor.ContentEditor<InputData, Content>
       where Node : OptionNode<Data>
       where Data : OptionData<EnumType, ContentEditor, Node>
       where Self : OptionEditor<EnumType, Content, ContentEditor, Node, Data, InputData, Self>
    {
        /// <summary>
        /// Copied to each child level, so the whole chain is built from the same prefab.
        /// </summary>
        public Self optionEditorPrefab;
        public Node optionNode;
        public InputData data;

        public UnityEngine.UI.Text label;
        public UnityEngine.UI.Dropdown dropdown;
        /// <summary>
        /// Both children are recreated on every option change and destroyed through ClearChild.
        /// </summary>
        protected ContentEditor contentEditor;
        protected Self optionEditor;

        protected abstract void InitOverride();
        protected abstract void Clear();

        /// <summary>
        /// options is a selection path. For example, [2,1] selects option 2 here and option 1 one
        /// level down. An empty list keeps the dropdown's current value.
        /// </summary>
        public void InitEditor(List<int> options)
        {
            if (label != null)
                label.text = optionNode.menuName;
            dropdown.ClearOptions();
            dropdown.AddOptions(optionNode.OptionNames);


            if (options.Count > 0)
                dropdown.value = options[0];


            // The content editor for the selected option is created before the path is trimmed and
            // before InitOverride runs.
            CreateEditor();

            // For example, [2,1] passes [1] to the child. [2] or an empty list passes [0], so the
            // child starts at its first option. RemoveAt changes the caller's list in place.
            if (options.Count > 1)
            {

                options.RemoveAt(0);

            }
            else
            {

                options = new List<int>() { 0 };
            }

            // Runs after the content editor's Init and before any child level is built, so the
            // child sees the enum already set.
            InitOverride();

            CreateNextOptionEditor(options);

            // The listener is added last, so assigning dropdown.value above does not trigger
            // OnOptionChanged.
            dropdown.onValueChanged.AddListener(OnOptionChanged);


        }

        protected void CreateEditor()
        {
            // An option with no content editor gets none, and the contentEditor field is left as
            // it was.
            if(optionNode.options[dropdown.value].contentEditor != null)
            {
                contentEditor = Instantiate(optionNode.options[dropdown.value].contentEditor);
                // Placed beside this editor under the same parent. Passing false keeps the
                // instance's local layout values.
                contentEditor.transform.SetParent(this.transform.parent, false);
                contentEditor.Init(data);
            }
        }

        protected void CreateNextOptionEditor(List<int> Options)
        {
            // A leaf option has no child node, which ends the chain.
            if (optionNode.options[dropdown.value].optionNode != null)
            {
                optionEditor = Instantiate(optionEditorPrefab);
                optionEditor.transform.SetParent(this.transform.parent, false);
                optionEditor.optionNode = optionNode.options[dropdown.value].optionNode;
                optionEditor.optionEditorPrefab = this.optionEditorPrefab;
                optionEditor.data = data;
                optionEditor.InitEditor(Options);
            }
        }

        /// <summary>
        /// Descendants are removed first, then the subclass trims the data, and only then do the
        /// new editors initialize and pad the lists.
        /// </summary>
        protected virtual void OnOptionChanged(int Value)
        {
            ClearChild();
            Clear();
            CreateEditor();
            CreateNextOptionEditor(new List<int>() { 0 });
        }

        /// <summary>
        /// Recursive and depth-first: a child's own children are removed before the child's
        /// GameObject. This level's GameObject is kept.
        /// </summary>
        public void ClearChild()
        {
            if (optionEditor != null)
            {
                optionEditor.ClearChild();
                Destroy(optionEditor.gameObject);
            }
            if (contentEditor != null)
            {
                contentEditor.Clear();
                Destroy(contentEditor.gameObject);
            }
        }
    }


}
