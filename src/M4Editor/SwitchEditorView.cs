/*
 * Switches the runtime scene view between three modes, OnTarget, OnLostTarget and On360, chosen
 * from a dropdown whose index is cast to ViewType. Each mode sets the scene camera's near plane
 * and culling layers, along with the gizmo, grid and rotate keys. It then moves both pivots to the
 * origin and eases the camera to a fixed pose through AnimateView. The rotate keys read from
 * RuntimeSceneView in Awake are kept so that modes which disable rotation can be undone. After a
 * switch the current selection is passed to M4EditorManager and cleared, and the new index is
 * broadcast as "OnSwitchView".
 */
using Battlehub.RTCommon;
using Battlehub.RTHandles;
using Battlehub.UIControls.MenuControl;
using Battlehub.Utils;
using UnityEngine;
using UnityEngine.UI;
using M4Editor;

namespace M4Editor
{
    public class SwitchEditorView : MonoBehaviour
    {
        [SerializeField] Dropdown dropdown;

        /// <summary>
        /// Static so other code can read the current mode; Awake and OnEnable reset it to OnTarget.
        /// </summary>
        public static ViewType ViewState { get; private set; }
        /// <summary>
        /// Falls back to a Dropdown on the same GameObject when none was assigned.
        /// </summary>
        Dropdown Dropdown
        {
            get
            {
                if (dropdown == null)
                {
                    dropdown = GetComponent<Dropdown>();
                }
                return dropdown;
            }
        }

        MouseOrbit mouseOrbit;
        MouseOrbit MouseOrbit
        {
            get
            {
                if (mouseOrbit == null)
                {
                    // Looked up once on the active scene camera and then cached.
                    mouseOrbit = SceneCamera.gameObject.GetComponent<MouseOrbit>();
                }
                return mouseOrbit;
            }
        }

        [SerializeField] RuntimeSceneView runtimeSceneView;
        [SerializeField] SceneGizmo sceneGizmo;
        [SerializeField] Battlehub.RTHandles.Grid grid;

        Camera SceneCamera
        {
            get
            {
                return RuntimeEditorApplication.ActiveSceneCamera;
            }
        }

        Camera GameCamera
        {
            get
            {
                // With exactly one game camera, that camera is returned whatever its tag or state.
                // Otherwise the first active camera tagged MainCamera wins, and null comes back
                // when none matches, including when there are no cameras.
                if (RuntimeEditorApplication.GameCameras.Length == 1)
                {
                    return RuntimeEditorApplication.GameCameras[0];
                }
                else
                {
                    for (int i = 0; i < RuntimeEditorApplication.GameCameras.Length; i++)
                    {
                        if (RuntimeEditorApplication.GameCameras[i].isActiveAndEnabled && RuntimeEditorApplication.GameCameras[i].tag == "MainCamera")
                        {
                            return RuntimeEditorApplication.GameCameras[i];
                        }
                    }
                    return null;
                }
            }
        }

        Quaternion defaultRotation;
        /// <summary>
        /// Rotate keys copied from RuntimeSceneView in Awake. OnTarget and On360 restore them after
        /// OnLostTarget has set them to None.
        /// </summary>
        KeyCode RotateKey;
        KeyCode RotateKey2;
        KeyCode RotateKey3;
        /// <summary>
        /// Default orthographic size and orbit distance used by OnTarget and On360.
        /// </summary>
        float orthographicSize;
        float mouseOrbitDistance;
        Object SelectedObj;
        void Awake()
        {
            ViewState = ViewType.OnTarget;
            dropdown.value = 0;

            // Hides the 2D, UI, 360 and hidden layers. Since ~(A|B|C|D) equals ~A & ~B & ~C & ~D,
            // this is the same mask that OnTarget sets.
            SceneCamera.cullingMask = ~(LayerMask.GetMask("2DObject") |
                LayerMask.GetMask("M4UI") |
                LayerMask.GetMask("360") |
                LayerMask.GetMask("HideObject"));
            if (runtimeSceneView == null)
            {
                runtimeSceneView = FindObjectOfType<RuntimeSceneView>();
            }

            // GameCamera must resolve to a camera here, because its rotation is read directly.
            defaultRotation = GameCamera.transform.rotation;
            orthographicSize = 2.483948f;
            mouseOrbitDistance = 5f;
            RotateKey = runtimeSceneView.RotateKey;
            RotateKey2 = runtimeSceneView.RotateKey2;
            RotateKey3 = runtimeSceneView.RotateKey3;
        }

        void OnEnable()
        {
            ViewState = ViewType.OnTarget;
            dropdown.onValueChanged.AddListener(SwitchViewDimension);
            // The value is reset after the listener is attached. If it was not 0,
            // SwitchViewDimension(0) runs and returns early, because ViewState is already
            // OnTarget.
            dropdown.value = 0;
            GameViewRotateCamera.Enable = false;
        }

        void OnDisable()
        {
            // RemoveAllListeners also drops any listeners that other components added to this
            // dropdown.
            dropdown.onValueChanged.RemoveAllListeners();
            GameViewRotateCamera.Enable = false;
        }

        void SwitchViewDimension(int SelectedViewState)
        {
            // Reselecting the current mode does nothing. The dropdown's option order must match
            // ViewType's values because of the cast below.
            if (SelectedViewState == (int)ViewState)
            {
                return;
            }
            Debug.LogError(Method.GetTestFlagString("SwitchViewDimension : " + SelectedViewState));
            ViewState = (ViewType)SelectedViewState;
            // The selection is captured before the switch, handed to ReselectObj afterwards, and
            // only then is RuntimeSelection cleared.
            SelectedObj = RuntimeSelection.activeObject;
            switch (ViewState)
            {
                case ViewType.OnTarget:
                    SceneCamera.nearClipPlane = 0.3f;
                    // Perspective mode for 3D content: hides the 2D, UI, 360 and hidden layers,
                    // restores rotation, and eases the camera to (0, 3.2, -3.8) pitched 30
                    // degrees.
                    SceneCamera.cullingMask = ~LayerMask.GetMask("2DObject") &
                     ~LayerMask.GetMask("M4UI") &
                     ~LayerMask.GetMask("360") &
                     ~LayerMask.GetMask("HideObject");
                    runtimeSceneView.RotateKey = RotateKey;
                    runtimeSceneView.RotateKey2 = RotateKey2;
                    runtimeSceneView.RotateKey3 = RotateKey3;
                    sceneGizmo.BtnProjection.gameObject.SetActive(true);
                    sceneGizmo.gameObject.SetActive(true);
                    grid.gameObject.SetActive(true);
                    runtimeSceneView.Pivot.transform.position = Vector3.zero;
                    runtimeSceneView.SecondaryPivot.transform.position = runtimeSceneView.Pivot.transform.position;
                    AnimateView(new Vector3(0, 3.2f, -3.8f), Quaternion.Euler(30f, 0, 0), mouseOrbitDistance, orthographicSize, 0.4f);
                    // OnLostTarget presses the same projection button to reach orthographic. Each
                    // mode therefore presses it only when the current projection is the wrong one.
                    if (SceneCamera.orthographic)
                        sceneGizmo.BtnProjection.onClick.Invoke();
                    GameViewRotateCamera.Enable = false;
                    break;
                case ViewType.OnLostTarget:
                    // Flat mode for 2D content: culls only the 3D, 360 and hidden layers. The
                    // camera becomes orthographic with size 1.05, facing forward from (0, 0,
                    // -2.4), and the rotation keys, gizmo and grid are turned off. The negative
                    // near plane lets the orthographic camera draw objects behind its position.
                    SceneCamera.nearClipPlane = -1000f;
                    SceneCamera.cullingMask = ~LayerMask.GetMask("3DObject") & ~LayerMask.GetMask("360") & ~LayerMask.GetMask("HideObject");
                    runtimeSceneView.Pivot.transform.position = Vector3.zero;
                    runtimeSceneView.SecondaryPivot.transform.position = runtimeSceneView.Pivot.transform.position;
                    if (!(SceneCamera.orthographic))
                        sceneGizmo.BtnProjection.onClick.Invoke();
                    AnimateView(new Vector3(0, 0, -2.4f), Quaternion.identity, 5f, 1.05f, 0.4f);
                    runtimeSceneView.RotateKey = KeyCode.None;
                    runtimeSceneView.RotateKey2 = KeyCode.None;
                    runtimeSceneView.RotateKey3 = KeyCode.None;
                    sceneGizmo.BtnProjection.gameObject.SetActive(false);
                    sceneGizmo.gameObject.SetActive(false);
                    grid.gameObject.SetActive(false);
                    GameViewRotateCamera.Enable = false;
                    break;
                case ViewType.On360:
                    SceneCamera.nearClipPlane = 0.3f;
                    // 360 mode culls the 2D, 3D, UI and hidden layers, leaving the 360 layer
                    // visible. It moves the camera to the origin and is the only mode that enables
                    // GameViewRotateCamera.
                    SceneCamera.cullingMask = ~LayerMask.GetMask("2DObject") & ~LayerMask.GetMask("3DObject") & ~LayerMask.GetMask("M4UI") & ~LayerMask.GetMask("HideObject");
                    runtimeSceneView.RotateKey = RotateKey;
                    runtimeSceneView.RotateKey2 = RotateKey2;
                    runtimeSceneView.RotateKey3 = RotateKey3;
                    sceneGizmo.BtnProjection.gameObject.SetActive(true);
                    sceneGizmo.gameObject.SetActive(true);
                    grid.gameObject.SetActive(true);
                    runtimeSceneView.Pivot.transform.position = Vector3.zero;
                    runtimeSceneView.SecondaryPivot.transform.position = runtimeSceneView.Pivot.transform.position;

                    runtimeSceneView.Pivot.transform.position = Vector3.zero;
                    runtimeSceneView.SecondaryPivot.transform.position = runtimeSceneView.Pivot.transform.position;
                    AnimateView(Vector3.zero, Quaternion.identity, mouseOrbitDistance, orthographicSize, 0.4f);
                    if (SceneCamera.orthographic)
                        sceneGizmo.BtnProjection.onClick.Invoke();
                    GameViewRotateCamera.Enable = true;
                    break;
            }

            // Runs for every mode: the 360 camera's rotation is reset to identity.
            M4SceneManager.ins._360Camera.transform.rotation = Quaternion.identity;
            if (SelectedObj != null)
            {
                M4EditorManager.ins.ReselectObj(SelectedObj);
            }

            RuntimeSelection.Select(null);
            // Listeners receive the dropdown index, which equals the ViewType value.
            NotificationTool.ins.SendData("OnSwitchView", SelectedViewState);
        }
        /// <summary>
        /// Starts four EaseOutCubic animations of the same duration for camera rotation, camera
        /// position, MouseOrbit distance and orthographic size. Input is locked first and unlocked
        /// from the rotation callback. The other callbacks check that the camera or orbit still
        /// exists before writing.
        /// </summary>
        void AnimateView(Vector3 targetPosition, Quaternion targetRotation, float targetDistance, float targetSize, float duration)
        {
            runtimeSceneView.LockInput();
            Run.Instance.Animation(new QuaternionAnimationInfo(SceneCamera.transform.rotation, targetRotation, duration, AnimationInfo<object, Quaternion>.EaseOutCubic, (target, value, t, completed) =>
            {
                SceneCamera.transform.rotation = value;
                runtimeSceneView.UnlockInput();
            }));

            Run.Instance.Animation(new Vector3AnimationInfo(SceneCamera.transform.position, targetPosition, duration, AnimationInfo<object, Vector3>.EaseOutCubic, (target, value, t, completed) =>
            {
                if (SceneCamera)
                {
                    SceneCamera.transform.position = value;
                }

            }));
            // The start distance is read through MouseOrbit, which requires a MouseOrbit component
            // on the active scene camera.
            Run.Instance.Animation(new FloatAnimationInfo(MouseOrbit.Distance, targetDistance, duration, AnimationInfo<object, Vector3>.EaseOutCubic, (target, value, t, completed) =>
            {
                if (MouseOrbit)
                {
                    MouseOrbit.Distance = value;
                }
            }));

            Run.Instance.Animation(new FloatAnimationInfo(SceneCamera.orthographicSize, targetSize, duration, AnimationInfo<object, Vector3>.EaseOutCubic, (target, value, t, completed) =>
            {
                if (SceneCamera)
                {
                    SceneCamera.orthographicSize = value;
                }
            }));
        }
    }
}
