/*
 * Start builds one static OrbCal shared by all instances; the static methods only forward to it,
 * so calling them before Start throws.
 */
using UnityEngine;

public class ImageKeypointDetect : MonoBehaviour
{
    static OrbCal orbCal { get; set; }
    void Start()
    {
        orbCal = new OrbCal();
        orbCal.Initialize(Resources.Load<ComputeShader>("ORBDetection"), Shader.Find("Custom/CameraEffectShader"), 500);
    }

    static public int GetKeypointLength(Texture2D texture)
    {
        return orbCal.KeypointDetect(texture);
    }

    static public void Dispose()
    {
        orbCal.Dispose();
    }
}
