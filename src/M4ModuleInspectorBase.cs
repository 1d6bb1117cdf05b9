/*
 * Inspector components read the module data on their own GameObject and the editor's current view
 * to drive their visuals. The video variant shows or hides its background mask depending on
 * whether the editor is in the lost-target view.
 */
using UnityEngine;
using M4Editor;
using M4Editor.Components;

public class M4ModuleInspectorBase : MonoBehaviour
{
    private M4ModuleDataComponent DataComponent;

    /// <summary>
    /// Finds and caches the sibling M4ModuleDataComponent on first use; without one on the same
    /// object the access throws.
    /// </summary>
    protected M4ModuleData _Data
    {
        get
        {
            if(DataComponent == null)
            {
                DataComponent = gameObject.GetComponent<M4ModuleDataComponent>();
            }
            return DataComponent.Data;
        }
    }
    protected ViewType ViewState
    {
        get
        {
            return SwitchEditorView.ViewState;
        }
    }

    public virtual void Init()
    {
    }

    public virtual void UpdateData()
    {

    }
}

public class M4ModuleInspector_video : M4ModuleInspectorBase
{
    public VideoBGCtrller BG;

    /// <summary>
    /// UpdateData depends on Init having found the VideoBGCtrller among the children; with none
    /// found, UpdateData does nothing.
    /// </summary>
    public override void Init()
    {
        base.Init();
        BG = Method.GetComponentInChildren<VideoBGCtrller>(gameObject);
    }

    public override void UpdateData()
    {
        if(BG)
        {
            // In the lost-target view the mask appears only if display_on_lost is set. In any
            // other view OnFoundTarget runs only if allow_on_target is set, and otherwise nothing
            // is reset.
            if(ViewState == ViewType.OnLostTarget)
            {
                //丟失目標圖的黑色遮罩
                if(_Data.transform_settings.display_on_lost)
                {
                    BG.OnLostTarget();
                }
            }
            else
            {
                if(_Data.transform_settings.allow_on_target)
                {
                    BG.OnFoundTarget();
                }
            }
        }
    }
}
