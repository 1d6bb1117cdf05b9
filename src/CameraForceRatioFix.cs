/*
 * Keeps the camera viewport at a 9:16 or 3:4 (12:16) aspect inside the game view. Each LateUpdate
 * derives the width the current height needs; if the viewport is narrower, FixRatio recomputes the
 * height from the width and recenters it vertically around the OriHeight/OriHeightY band.
 */
using UnityEngine;
using Battlehub.UIControls;

public class CameraForceRatioFix : MonoBehaviour
{
    public Camera Cam;
    public UnityEngine.UI.LayoutElement GameViewLayout;

    //可以等比例縮小後，Unity內的螢幕比例

    private float W;
    private float H;
    private float ExpectWRatio;
    private float ExpectHRatio;
    private Rect CamRect;

    public float OriHeight = 0.57125f;
    public float OriHeightY = 0.355f;
    //強制將遊戲畫面置中
    public void FixRatio()
    {
        CamRect = Cam.rect;
        W = (CamRect.width * Screen.width);

        switch (M4SceneManager.ins.GameViewDisplayRatio)
        {
            case GameViewRatio._9_16:
                // Example: at 1080x1920 with rect width 0.5, W is 540 px, the height is 960 px,
                // and the ratio is 0.5. Then y = (0.57125 - 0.5) * 0.5 + 0.355 = 0.390625.
                ExpectHRatio = ((W / 9) * 16) / Screen.height;
                break;
            case GameViewRatio._3_4:
                ExpectHRatio = ((W / 12) * 16) / Screen.height;
                break;
        }

        CamRect.height = ExpectHRatio;
        CamRect.y = ((OriHeight - ExpectHRatio) * 0.5f) + OriHeightY;
        Cam.rect = CamRect;
    }

    private void Awake()
    {
        if (Cam == null)
        {
            Cam = Camera.main;
        }
    }
    private void LateUpdate()
    {
        H = Cam.rect.height * Screen.height;

        switch (M4SceneManager.ins.GameViewDisplayRatio)
        {
            case GameViewRatio._9_16:
                ExpectWRatio = ((H * 9) / 16) / Screen.width;
                break;
            case GameViewRatio._3_4:
                ExpectWRatio = ((H * 12) / 16) / Screen.width;
                break;
        }

        // Only a too-narrow viewport triggers a fix; a wider one is left as is.
        if (Cam.rect.width < ExpectWRatio)
        {
            FixRatio();
        }
    }
}
