/*
 * Scales the BG object so a video with aspect VideoRatio fits within a width limit. The limit is
 * 0.5 when on target and otherwise depends on the scene manager's game view ratio. The two public
 * methods set the state and rescale.
 */
using UnityEngine;

public class VideoBGCtrller : MonoBehaviour
{
    public bool OnTarget;
    public Vector2 VideoRatio;

    public GameObject BG;

    [ContextMenu("UpdateSize")]
    void UpdateSize()
    {
        float limit = 0.5f;
        if(!OnTarget)
        {
            // Ratios not listed keep the limit at 0.5.
            switch(M4SceneManager.ins.GameViewDisplayRatio)
            {
                case GameViewRatio._1_1:limit = 0.5f;break;
                case GameViewRatio._9_16: limit = 0.5625f; break;
                case GameViewRatio._3_4:
                    limit = 0.75f; break;
            }
        }
        // 設定成不超過最大範圍
        if(VideoRatio.x > VideoRatio.y)
        {
            BG.transform.localScale = new Vector3(limit, limit*VideoRatio.y/VideoRatio.x, 1);
        }
        else
        {
            float tScale = 1;
            float Wget = VideoRatio.x/VideoRatio.y;
            if(Wget > limit)
            {
                tScale = limit/Wget;
            }
            BG.transform.localScale = new Vector3(VideoRatio.x/VideoRatio.y*tScale, 1*tScale,1);
        }
    }

    public void OnFoundTarget()
    {
        OnTarget = true;
        UpdateSize();
    }

    public void OnLostTarget()
    {
        OnTarget = false;
        UpdateSize();
    }
}
