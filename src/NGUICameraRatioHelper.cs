/*
 * After the base ratio update, places the Weight widget at Pivot in UIRoot units and, if asked,
 * derives one side from the other to keep the Ratio aspect.
 */
using UnityEngine;
public class NGUICameraRatioHelper : CameraRatioHelper {
	public enum RatioBase {
		NoChange = 0,
		WidthBase = 1,
		HeightBase = 2
	}
	public bool AutoChangeUIRatio = false;
	public UIWidget Weight;
	public RatioBase WeightBaseOn = RatioBase.NoChange;
	[ContextMenu("UpdateRatio")]
	public override void UpdateRatio() {
		base.UpdateRatio();
		if (Weight != null) {
			UIRoot tempRoot = GameObject.FindObjectOfType<UIRoot>();
			if (tempRoot != null) {
				// For example, activeHeight 720 on a 1920x1080 screen with Pivot (1, 0) gives XPos
				// 640 and YPos -360.
				XPos = tempRoot.activeHeight * ScreenWidth / ScreenHeight * (Pivot.x - 0.5f);
				YPos = tempRoot.activeHeight * (Pivot.y - 0.5f);
				Weight.transform.localPosition = new Vector3(XPos, YPos, 0);
				switch (WeightBaseOn) {
				case RatioBase.WidthBase:
					// For example, a width of 1600 with Ratio 16:9 gives a height of 900.
					Weight.height = Mathf.RoundToInt((float)Weight.width / Ratio.x * Ratio.y);
					break;
				case RatioBase.HeightBase:
					Weight.width = Mathf.RoundToInt((float)Weight.height / Ratio.y * Ratio.x);
					break;
				default:
					break;
				}
			}
		}
	}
}
