/*
 * Builds the editor for one condition. Init makes sure the condition's values list exists, then
 * instantiates the tree's option editor under this dialog, rooted at the tree's root node and
 * preset to the path of the current condition. conditionOptionTree and conditionData must be
 * assigned before Init runs.
 */
using UnityEngine;



namespace M4Editor
{
    public class ConditionDialog : MonoBehaviour
    {
        [HideInInspector]
        public ConditionOptionTree conditionOptionTree;
        [HideInInspector]
        public M4ConditionData conditionData;

        public void Init()
        {
            if (conditionData.values == null)
            {
                conditionData.values = new System.Collections.Generic.List<string>();
            }

            ConditionOptionNode Root = conditionOptionTree.Root;
            var Paths = conditionOptionTree.GetM4ConditionPath(conditionData.condition);

            var newEditor = Instantiate(conditionOptionTree.optionEditor);
            newEditor.transform.SetParent(transform, false);
            newEditor.optionNode = Root;
            newEditor.optionEditorPrefab = conditionOptionTree.optionEditor;
            newEditor.data = conditionData;
            newEditor.InitEditor(Paths);
            
        }
    }
}
