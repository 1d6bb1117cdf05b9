/*
 * Rotates _360Camera while the left mouse button is dragged. Update runs whichever step
 * RotateAction holds: StartRotate waits for a press inside OutRangeCamera's screen rectangle and
 * records where it started, then UpdateRotate follows the drag until release.
 */
using UnityEngine;

namespace M4Editor
{
	public class GameViewRotateCamera : MonoBehaviour
	{
		static GameViewRotateCamera ins;

		[SerializeField]
		Camera _360Camera;
		[SerializeField]
		Camera OutRangeCamera;

		public static bool Enable
		{
			get { return ins.enabled; }
			set
			{
				if(ins != null)
					ins.enabled = value;
			}
		}

		void Awake()
		{
			ins = this;
		}

		void OnEnable()
		{
			// Re-enabling always starts back in the waiting step.
			RotateAction = StartRotate;
		}

		System.Action RotateAction;
		void Update()
		{
			RotateAction();
		}

		Vector3 oriPos;
		Quaternion oriRot;

		void StartRotate()
		{
			if(Input.GetMouseButtonDown(0))
			{
				oriPos = Input.mousePosition;
				if(OutRangeCamera.pixelRect.Contains(oriPos))
				{
					oriRot = _360Camera.transform.localRotation;
					RotateAction = UpdateRotate;
				}
			}
		}

		Vector3 vector;
		void UpdateRotate()
		{
			vector = Input.mousePosition - oriPos;
			// The pixel offset is added to the start angles as degrees: 30 px right and 10 px up
			// gives x angle +10 and y angle -30.
			_360Camera.transform.localRotation = Quaternion.Euler(oriRot.eulerAngles + new Vector3(vector.y, -vector.x, 0) );

			if(Input.GetMouseButtonUp(0))
			{
				RotateAction = StartRotate;
			}
		}
	}
}
