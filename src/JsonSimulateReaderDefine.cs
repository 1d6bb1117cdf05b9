/*
 * Holds the image and text type enums and three helpers that mirror one component on a Transform
 * into a data holder passed by ref.
 */
using UnityEngine;

public class JsonSimulateReaderDefine {
    /// <summary>
    /// 圖片型態
    /// </summary>
    public enum ImageType {
        UITexture,
        UISprite
    }

    /// <summary>
    /// 文字型態
    /// </summary>
    public enum TextType {
        UILabel
    }

    /// <summary>
    /// Each Check helper keeps one rule: if the component is on the object, the holder is created
    /// when null and filled from the component; if not, the holder is set to null so the data no
    /// longer records that component.
    /// </summary>
    public static void CheckCol(Transform targetObj, ref SimulateReaderCollider refTarget) {
        BoxCollider col = targetObj.GetComponent<BoxCollider>();
        if (col != null) {
            if (refTarget == null) {
                refTarget = new SimulateReaderCollider();
            }
            refTarget.UpdateUIToData(col);
            col = null;
        } else {
            refTarget = null;
        }
    }

    public static void CheckBtn(Transform targetObj, ref SimulateReaderBtn refTarget) {
        JsonSimulateReaderBtnCtrller btn = targetObj.GetComponent<JsonSimulateReaderBtnCtrller>();
        if (btn != null) {
            if (refTarget == null) {
                refTarget = new SimulateReaderBtn();
            }
            refTarget.UpdateUIToData(btn);
            btn = null;
        } else {
            refTarget = null;
        }
    }

    public static void CheckUIPanel(Transform targetObj, ref SimulateReaderPanel refTarget) {
        UIPanel panel = targetObj.GetComponent<UIPanel>();
        if (panel != null) {
            if (refTarget == null) {
                refTarget = new SimulateReaderPanel();
            }
            refTarget.UpdateUIToData(panel);
            panel = null;
        } else {
            refTarget = null;
        }
    }
}
