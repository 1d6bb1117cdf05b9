/*
 * Each Tick writes the inherited Value to one alpha, either the widget's or the panel's, as
 * AssignType selects. GetValue, run from the context menu, fills whichever target is empty with a
 * component from the same object.
 */
using UnityEngine;

public class UIAnimateWithValue : AnimateWithValueBase
{
    #region Value

    public enum ValueAssignType
    {
        None = -1,
        Alpha,
        PanelAlpha
    }

    public UIWidget Target;
    public UIPanel PanelTarget;
    public ValueAssignType AssignType;

    #endregion //Value

    #region Method

    [ContextMenu("GetValue")]
    protected virtual void GetValue()
    {
        if (Target == null)
            Target = gameObject.GetComponent<UIWidget>();
        if (PanelTarget == null)
            PanelTarget = gameObject.GetComponent<UIPanel>();
    }

    public override void Tick()
    {
        // None, or any other AssignType value, changes nothing, so a Tick with no target assigned
        // is harmless in that case.
        switch (AssignType)
        {
            case ValueAssignType.Alpha:
                Target.alpha = Value;
                break;
            case ValueAssignType.PanelAlpha:
                PanelTarget.alpha = Value;
                break;
        }
    }
    #endregion //Method
}
