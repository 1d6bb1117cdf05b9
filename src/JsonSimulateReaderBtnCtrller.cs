/*
 * Forwards a click on its object to another GameObject through SendMessage, using the target,
 * method name and payload kind that Init copies from a SimulateReaderValueBase's Btn settings.
 */
using UnityEngine;

public class JsonSimulateReaderBtnCtrller : MonoBehaviour {
    public GameObject SendTarget;
    public string SendMethodName;
    public SimulateReaderBtn.ValueType SendValueType;

    private SimulateReaderValueBase Data;

	public void Init(SimulateReaderValueBase data) {
       this.Data = data;
        this.SendTarget = this.Data.Btn.SendTarget;
        this.SendMethodName = this.Data.Btn.SendMethodName;
        this.SendValueType = this.Data.Btn.SendValueType;
    }

    /// <summary>
    /// Does nothing until Init has supplied data and a method name and target are set. ValueType
    /// Data sends the whole value object, Name sends only its Name, and None sends no argument;
    /// DontRequireReceiver means a missing receiver method raises no error.
    /// </summary>
    void OnClick() {
        if (string.IsNullOrEmpty(this.SendMethodName)) {
            return;
        }
        if (this.SendTarget == null) {
            return;
        }
        if (this.Data == null) {
            return;
        }

        switch (this.SendValueType) { 
            case SimulateReaderBtn.ValueType.Data:
                if (this.SendTarget) {
                    this.SendTarget.SendMessage(this.SendMethodName, this.Data, SendMessageOptions.DontRequireReceiver);
                }
                break;
            case SimulateReaderBtn.ValueType.Name:
                if (this.SendTarget) {
                    this.SendTarget.SendMessage(this.SendMethodName, this.Data.Name, SendMessageOptions.DontRequireReceiver);
                }
                break;
            case SimulateReaderBtn.ValueType.None:
                if (this.SendTarget) {
                    this.SendTarget.SendMessage(this.SendMethodName, SendMessageOptions.DontRequireReceiver);
                }
                break;
        }
    }

    /// <summary>
    /// Once the data is dropped, later clicks return early.
    /// </summary>
    public void Clear() {
        this.Data = null;
    }
}
