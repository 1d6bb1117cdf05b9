/*
 * Base for value-driven animations: while SelfTick is true, Update calls the overridable Tick once
 * per frame.
 */
using UnityEngine;
public class AnimateWithValueBase : MonoBehaviour {
    /// <summary>
    /// 自動呼叫tick()
    /// </summary>
    public bool SelfTick = true;

    public float Value; //0~1

    /// <summary>
    /// 動畫記時器
    /// </summary>
    public virtual void Tick() {
    }

    protected virtual void Update() {
        if ( SelfTick ) {
            Tick();
        }
    }
}
