/*
 * Fits the game-view cameras into the largest rectangle of the configured aspect that fits inside
 * this RectTransform, centred on the other axis. Each camera except OutRangeCamera gets that
 * letterboxed pixel rectangle, OutRangeCamera gets the whole unfitted area, and
 * ViewportRectChanged is raised afterwards.
 */
using UnityEngine;
using UnityEngine.UI;
using Battlehub.RTCommon;
using Battlehub.RTHandles;
using Battlehub.RTEditor;

namespace Battlehub.RTEditor
{
    [ExecuteInEditMode]
    [RequireComponent(typeof(RectTransform))]
    public class M4GameViewportFitter : ViewportFitter
    {
		public Camera OutRangeCamera = null;

        public override void UpdateViewport()
        {
            if (Cameras == null)
            {
                return;
            }

            if (Cameras.Length == 0)
            {
                return;
            }

            Vector3[] corners = new Vector3[4];
            m_viewport.GetWorldCorners(corners);
            // Corner 0 is bottom-left, corner 1 top-left and corner 2 top-right, so this is the
            // full area in world (screen) units.
            Rect viewportRect = new Rect(corners[0], new Vector2(corners[2].x - corners[0].x, corners[1].y - corners[0].y));

            // Starts as 9:16, which stays in place when the ratio is neither listed case.
            Rect ratioRect = new Rect(9, 16, 0, 0);

            GameViewRatio ratio = M4SceneManager.ins.GameViewDisplayRatio;
            switch (ratio)
            {
                case GameViewRatio._9_16:
                    ratioRect.x = 9;
                    ratioRect.y = 16;
                    break;
                case GameViewRatio._3_4:
                    ratioRect.x = 3;
                    ratioRect.y = 4 ;
                    break;
            }
            // These are the sizes of one ratio unit along each axis, and the smaller one limits
            // the fit.
            ratioRect.width = viewportRect.width / ratioRect.x;
            ratioRect.height = viewportRect.height / ratioRect.y;
            // Width-limited: for example 900×2000 at 9:16 gives units 100 and 125, so the height
            // becomes 1600 and is offset by (2000−1600)/2 = 200. Otherwise it is height-limited:
            // 900×1000 gives 100 and 62.5, so the width becomes 562.5 and x is offset by 168.75.
            if (ratioRect.width <= ratioRect.height)
            {
                viewportRect = new Rect(viewportRect.x, viewportRect.y + (viewportRect.height - ratioRect.width * ratioRect.y) * 0.5f
                    , viewportRect.width, ratioRect.width * ratioRect.y);
            }
            else
            {
                viewportRect = new Rect(viewportRect.x + (viewportRect.width - ratioRect.height * ratioRect.x) * 0.5f, viewportRect.y
                    , ratioRect.height * ratioRect.x, viewportRect.height);
            }

            for (int i = 0; i < Cameras.Length; ++i)
            {
                if (Cameras[i] == null || Cameras[i] == this.OutRangeCamera)
                {
                    continue;
                }
                // The position and size are truncated to whole pixels.
                Cameras[i].pixelRect = new Rect((int)viewportRect.x, (int)viewportRect.y, (int)viewportRect.width, (int)viewportRect.height);
            }

			if (OutRangeCamera != null)
			{
				// Recomputed from the corners because viewportRect now holds the fitted area.
				OutRangeCamera.pixelRect = new Rect(corners [0], new Vector2 (corners [2].x - corners [0].x, corners [1].y - corners [0].y));
			}
            ViewportRectChanged.Invoke();
        }
    }
}
