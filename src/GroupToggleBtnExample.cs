/*
 * Logs each button toggled on. A click on "Btn_Init" toggles "Btn_03" through NGUIEventHandler,
 * and "Btn_03" and "Btn_04" are toggled there by their own names.
 */
using UnityEngine;

public class GroupToggleBtnExample : MonoBehaviour
{
	/*實現IGroupToggleBtn*/
	private void ToggleOn(GroupToggleBtnBase toggleBtn)
	{
		Debug.Log("自行觸發狀態的類型按鈕On：" + toggleBtn.gameObject.name);
	}

	/*實現IBtnClick*/
	private void BtnClick(string btnName)
	{
		if (btnName == "Btn_Init")
		{
			NGUIEventHandler.ins.TriggerTargetToggleBtn("Btn_03");
			return;
		}
		else if (btnName == "Btn_03" || btnName == "Btn_04")
		{
			Debug.Log("由於把按鈕3、4的'AllowTriggerOnClick'關掉了，所以要在這邊幫它們呼叫Handler幫他們改變狀態");
			NGUIEventHandler.ins.TriggerTargetToggleBtn(btnName);
		}
	}
}
