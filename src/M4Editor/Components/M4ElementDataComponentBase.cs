/*
 * Gives element data components one shared way to push a change to the M4ElementInspector on the
 * same GameObject, which is looked up on demand and cached in Ctrller.
 */
using UnityEngine;

namespace M4Editor.Components
{
    public class M4ElementDataComponentBase : MonoBehaviour
    {
        protected M4ElementInspector Ctrller;

        #region 資料同步到編輯器
        protected void DoUpdateData()
        {
            if (Ctrller == null)
            {
                // The lookup repeats on each call until an inspector is found; without one the
                // call does nothing.
                Ctrller = gameObject.GetComponent<M4ElementInspector>();
            }
            if (Ctrller != null)
            {
                Ctrller.UpdateData();
            }
        }


        #endregion
    }
}
