using UnityEngine;




/// <summary>
/// 模擬偵測的json 擺在編輯器場景中
/// </summary>
public partial class M4SimulateJson : MonoBehaviour
{

}
