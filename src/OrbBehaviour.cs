using UnityEngine;

/// <summary>
/// Test driver: builds OrbCal once with 500 features and runs detection on testTexture when C is
/// pressed.
/// </summary>
public class OrbBehaviour : MonoBehaviour
{
    [SerializeField] private ComputeShader OrbShader;
    [SerializeField] private Shader grayShader;
    [SerializeField] private Texture testTexture;

    /// <summary>
    /// 計算特徵點
    /// </summary>
    private OrbCal orbCal { get; set; }

    // Start is called before the first frame update
    private void Start()
    {
        orbCal = new OrbCal();
        // Initialize also calls the native Initial, so this object owns the native lifetime until
        // OnDestroy.
        orbCal.Initialize(OrbShader, grayShader, 500);
    }

    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.C))
        {
            GetKeypointLength();
        }
    }

    /// <summary>
    /// Get Keypoint Length
    /// </summary>
    /// <returns>The keypoint.</returns>
    public int GetKeypointLength()
    {
        int length = 0;
        // Throws ArgumentNullException if testTexture is not assigned.
        length = orbCal.KeypointDetect(testTexture);
        Debug.Log($"{testTexture.name} Features -> {length}");
        return length;
    }

    /// <summary>
    /// release buffer
    /// </summary>
    private void OnDestroy()
    {
        // Calls native Release; orbCal is null here if Start never ran.
        orbCal.Dispose();
    }
}
