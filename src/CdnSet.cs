/*
 * Copies the isCdn flag of datamanger.EditM4 onto this object's Toggle every frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class CdnSet : MonoBehaviour
{
    public DataManager datamanger;

    void Start()
    {

    }
    private void Update()
    {
        GetComponent<Toggle>().isOn = datamanger.EditM4.isCdn;
    }
}
