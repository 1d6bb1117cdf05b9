// Replacement of the Battlehub runtime editor's scene view, gizmos and grid (Battlehub.RTHandles, Battlehub.RTGizmos), written from their callers: plain holders.
using Battlehub.RTCommon;
using UnityEngine;
using UnityEngine.UI;

namespace Battlehub.RTHandles
{
    public class Grid : MonoBehaviour { }

    public class MouseOrbit : MonoBehaviour
    {
        public float Distance = 5;
    }

    /// Its projection button switches the scene camera between perspective and orthographic.
    public class SceneGizmo : MonoBehaviour
    {
        public Button BtnProjection;

        private void Awake() => BtnProjection.onClick.AddListener(() =>
        {
            var camera = RuntimeEditorApplication.ActiveSceneCamera;
            camera.orthographic = !camera.orthographic;
        });
    }

    public class RuntimeSceneView : MonoBehaviour
    {
        public KeyCode RotateKey = KeyCode.LeftAlt, RotateKey2 = KeyCode.RightAlt, RotateKey3 = KeyCode.AltGr;
        public GameObject Pivot, SecondaryPivot;
        public bool IsInputLocked { get; private set; }

        public void LockInput() => IsInputLocked = true;
        public void UnlockInput() => IsInputLocked = false;
    }
}

namespace Battlehub.RTGizmos
{
    public class BaseGizmo : MonoBehaviour { }
    public class BoxColliderGizmo : BaseGizmo { }
}

namespace Battlehub.WindowManagement { }

namespace Battlehub.UIControls.MenuControl { }
