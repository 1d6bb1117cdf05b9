/*
 * Lets the player move and turn a model with the primary mouse button. Init puts the model's
 * children under a pitch node and hooks an NGUITriggerNotifier onto each BoxCollider, so press
 * events call the OnCol* methods. Holding a collider for OnMovePressDuration enters Drag. Moving
 * farther than MinDragRange while Idle enters Rotate instead. On release, input stays locked for
 * UnlockDuration, and then ChangeState returns to Idle and restores the scale.
 */
using UnityEngine;
using System.Collections.Generic;
public class NGUIModelTransformCtrller : MonoBehaviour {
	public bool ShowDebug = false;

	public bool IsFrontcam = false;
	public Camera DetectCam = null;
	public GameObject EffectObj = null;
	public GameObject YRotateObj = null;

	public bool AllowDrag = true;
	public bool AllowRotate = true;
	public bool AllowXRotate = true;
	public bool AllowYRotate = true;
	public bool AllowScale = true;
	public float MinDragRange = 80f;
	public float CurrentScaleRatio = 1f;

	public float OnMovePressDuration = 0.2f;


	public enum State {
		Idle = 0,
		Drag = 1,
		Rotate = 2,
		Scale = 3
	}
	public State CurrentState = State.Idle;
	[HideInInspector]
	public Vector3 OriginalScale = Vector3.one;
	/// <summary>
	/// While set, every input handler returns early; only ChangeState(State.Idle) clears it.
	/// </summary>
	protected bool IsTempState = false;
	/// <summary>
	/// Key of the pending unlock action; both scheduling sites stop the old one first, so at most
	/// one unlock is pending.
	/// </summary>
	protected string DelayActionKey = null;
	protected Vector3 StartPos = Vector3.zero;
	protected Vector3 Delta = Vector3.zero;
	protected Vector3 OriPosition = Vector3.zero;
	protected Vector3 OriXRotation = Vector3.zero;
	protected Vector3 OriYRotation = Vector3.zero;

	public float DragXSign { get { return 1; } }
	public float DragYSign { get { return -1; } }

	public virtual bool OnDragStart { get { return Input.GetMouseButtonDown(0) ;} }
	public virtual bool OnDragging { get { return Input.GetMouseButton(0);  } }
	public virtual bool OnDragEnd { get { return Input.GetMouseButtonUp(0); } }

	protected float UnlockDuration = 0.2f;

	protected float ScreenLength = 0;
	protected float Screen3DHeight = 2;
	protected float Screen3DWeight = 2 / 16f * 9f;

	protected virtual void ChangeState (State toState)
	{
		// A state that is not allowed is rejected without touching the tween or CurrentState.
		if (toState == State.Drag && !AllowDrag) {
			return;
		}
		if (toState == State.Rotate && !AllowRotate) {
			return;
		}
		if (toState == State.Scale && !AllowScale) {
			return;
		}

		NGUIMethod.RemoveTween(EffectObj);
		switch (toState) {
		case State.Idle:
			IsTempState = false;
			Delta = Vector3.zero;
			StartPos = Vector3.zero;
			OriDragJudgeObj = null;
			// Restores the scale captured in Init times CurrentScaleRatio, undoing the 1.1x
			// enlargement applied when Drag starts.
			EffectObj.transform.localScale = OriginalScale * CurrentScaleRatio;
			break;
		case State.Drag:
			StartPos = NGUIMethod.GetMouseUIPosition();
			OriPosition = EffectObj.transform.localPosition;
			NGUIMethod.ScaleGameObject(EffectObj, 0.1f, OriginalScale * CurrentScaleRatio * 1.1f);
			break;
		default:
			break;
		}

		CurrentState = toState;
	}

	/// <summary>
	/// When EffectObj or YRotateObj are left empty, Init must run before Update or any collider
	/// event, because both are then used without null checks.
	/// </summary>
	public virtual void Init() {
		if (EffectObj == null) {
			EffectObj = this.gameObject;
		}
		if (YRotateObj == null) {
			YRotateObj = Method.GenerateObject("YRotate", EffectObj.transform);
		}

		// For example, 1920x1080 gives 2 / 1080 * 1920 ≈ 3.56 units of visible width.
		Screen3DWeight = Screen3DHeight / Screen.height * Screen.width;

		ScreenLength = Mathf.Sqrt(Screen.width * Screen.width + Screen.height * Screen.height);
		OriginalScale = EffectObj.transform.localScale;

		// Splits the rotation: EffectObj takes the yaw from horizontal drags and the reparented
		// YRotateObj takes the pitch from vertical drags.
		List<Transform> tempTrans = Method.GetFirstDepthComponentsListInChildren<Transform> (EffectObj.transform, true);
		for (int i = 0, iMax = tempTrans.Count; i < iMax; i++) {
			tempTrans[i].parent = YRotateObj.transform;
		}
		tempTrans.Clear();

		List<BoxCollider> Boxs = Method.GetComponentsListInChildren<BoxCollider>(EffectObj.transform, true);

		NGUITriggerNotifier.SendField colClickSendField = new NGUITriggerNotifier.SendField(this.gameObject, NGUITriggerNotifier.SendField.SendValueType.SelfGameObj, "OnColClick");
		NGUITriggerNotifier.SendField colPressDurationSendField = new NGUITriggerNotifier.SendField(this.gameObject, NGUITriggerNotifier.SendField.SendValueType.SelfGameObj, "OnColDurationPress");
		NGUITriggerNotifier.SendField colPressUpSendField = new NGUITriggerNotifier.SendField(this.gameObject, NGUITriggerNotifier.SendField.SendValueType.SelfGameObj, "OnColPressUp");
		NGUITriggerNotifier.SendField colPressDownSendField = new NGUITriggerNotifier.SendField(this.gameObject, NGUITriggerNotifier.SendField.SendValueType.SelfGameObj, "OnColPressDown");
		for (int i = 0, iMax = Boxs.Count; i < iMax; i++) {
			if (Boxs[i] != null) {
				var tempNotifier = Method.SetupComponent<NGUITriggerNotifier>(Boxs[i].gameObject);
				tempNotifier.ShowDebug = this.ShowDebug;
				tempNotifier.PressNotifyDuration = OnMovePressDuration;
				tempNotifier.SetupDetectCamera(DetectCam);
				// The four send lists are replaced, so earlier entries are dropped and these
				// events report only to this GameObject.
				tempNotifier.OnClickSend = new List<NGUITriggerNotifier.SendField>();
				tempNotifier.OnPressDownSend = new List<NGUITriggerNotifier.SendField>();
				tempNotifier.OnDurationPressSend = new List<NGUITriggerNotifier.SendField>();
				tempNotifier.OnDurationPressUpSend = new List<NGUITriggerNotifier.SendField>();
				tempNotifier.OnClickSend.Add(colClickSendField);
				tempNotifier.OnPressDownSend.Add(colPressDownSendField);
				tempNotifier.OnDurationPressSend.Add(colPressDurationSendField);
				tempNotifier.OnDurationPressUpSend.Add(colPressUpSendField);
			}
		}
	}

	public virtual void OnResetModel() {
		ChangeState(State.Idle);
	}

	public virtual void OnColClick(GameObject colObj) {
		if (IsTempState) { return; }
	}
	/// <summary>
	/// The collider that started the drag; a press-up from any other collider does not end it.
	/// </summary>
	protected GameObject OriDragJudgeObj = null;
	public virtual void OnColDurationPress(GameObject colObj) {
		if (IsTempState) { return; }
		switch (CurrentState) {
		case State.Idle:
			OriDragJudgeObj = colObj;
			ChangeState(State.Drag);
			break;
		default:
			break;
		}
	}
	public virtual void OnColPressDown(GameObject colObj) {
		if (IsTempState) { return; }
	}
	public virtual void OnColPressUp(GameObject colObj) {
		if (IsTempState) { return; }
		if (CurrentState == State.Drag) {
			if (OriDragJudgeObj != null && OriDragJudgeObj != colObj) {
				return;
			}
			// Drag stays active with input locked for UnlockDuration seconds before
			// ChangeState(State.Idle) runs.
			IsTempState = true;
			ExeMethod.StopDelayAction(DelayActionKey);
			DelayActionKey = ExeMethod.DelayAction(UnlockDuration, () => {
				ChangeState(State.Idle);
			});
		}
	}

	protected virtual void DragUpdate() {
		if (IsTempState) { return; }
		if (AllowDrag) {
			var tempType = CurrentState;
			switch (tempType) {
			case State.Drag:
				if (OnDragging) {
					Delta = NGUIMethod.GetMouseUIPosition() - StartPos;
					// UI-space movement is scaled to the 3D area; for example, a drag across half
					// of UIWidth moves EffectObj by half of Screen3DWeight in x.
					EffectObj.transform.localPosition = OriPosition + new Vector3(Delta.x / NGUIMethod.UIWidth * Screen3DWeight, Delta.y / NGUIMethod.UIHeight * Screen3DHeight, 0);
				}
				break;
			default:
				break;
			}
		}
	}

	protected virtual void RotateUpdate() {
		if (IsTempState) { return; }
		if (AllowRotate) {
			var tempType = CurrentState;
			switch (tempType) {
			case State.Drag:
			case State.Scale:
				// 动作不冲突
				break;
			default:
				if (OnDragStart) {
					StartPos = NGUIMethod.GetMouseUIPosition();
				}
				if (OnDragging) {
					tempType = CurrentState;
					switch (tempType) {
					case State.Idle:
						Delta = Vector3.zero;
						// StartPos is re-based once the threshold is passed, so the turn does not
						// jump by the distance already travelled.
						if (Vector3.Magnitude(NGUIMethod.GetMouseUIPosition () - StartPos) > MinDragRange) {
							StartPos = NGUIMethod.GetMouseUIPosition ();
							OriXRotation = EffectObj.transform.localEulerAngles;
							OriYRotation = YRotateObj.transform.localEulerAngles;
							ChangeState (State.Rotate);
						}
						break;
					case State.Rotate:
						Delta = NGUIMethod.GetMouseUIPosition() - StartPos;
						if (AllowXRotate) {
							// Dragging across the full UIWidth to the right changes the yaw by
							// -360 degrees, since DragXSign is 1.
							EffectObj.transform.localEulerAngles = OriXRotation + Vector3.up * -(Delta.x / NGUIMethod.UIWidth) * 360 * DragXSign;
						}
						if (AllowYRotate) {
							Vector3 rotateDelta = Vector3.right * (Delta.y / NGUIMethod.UIHeight) * 360 * DragYSign, tempYRotate = OriYRotation + rotateDelta;
							// When the new angles have y and z both at 180 or -180, the negated
							// pitch delta is applied instead.
							if (Mathf.Abs(tempYRotate.y)== 180 && Mathf.Abs(tempYRotate.z)== 180) {
								YRotateObj.transform.localEulerAngles = OriYRotation + -rotateDelta;
							} else {
								YRotateObj.transform.localEulerAngles = tempYRotate;
							}
						}
						break;
					default:
						break;
					}
				}
				if (OnDragEnd && CurrentState == State.Rotate) {
					IsTempState = true;
					ExeMethod.StopDelayAction(DelayActionKey);
					DelayActionKey = ExeMethod.DelayAction(UnlockDuration, () => {
						ChangeState (State.Idle);
					});
				}
				break;
			}
		}
	}

	protected virtual void Update() {
		DragUpdate();
		RotateUpdate();
	}

	protected virtual void OnDisable() {
		// Except during quit, disabling returns to Idle, which clears the lock and restores the
		// scale.
		if (Method.IsApplicationQuit) { return; }
		ChangeState(State.Idle);
	}
}
