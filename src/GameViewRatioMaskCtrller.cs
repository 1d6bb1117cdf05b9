/*
 * Pushes the two LR masks apart horizontally for the chosen view ratio: 9:16 gives ±288 (720 ×
 * 0.4), 3:4 gives ±384, any other ratio 0.
 */
using UnityEngine;

public class GameViewRatioMaskCtrller : MonoBehaviour
{
    public Transform[] LR = new Transform[2];

    public void UpdateRatio(GameViewRatio toRatio)
    {
        float pos = 0;
        switch(toRatio)
        {
            case GameViewRatio._9_16:
                pos = 720f * 0.4f;
                break;
            case GameViewRatio._3_4:
                pos = 384f;
                break;
        }
        LR[0].localPosition = Vector3.right * -pos;
        LR[1].localPosition = Vector3.right * pos;
    }
}
