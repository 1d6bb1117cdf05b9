/*
 * Hooks the serialized Dropdown in Awake, so dropdown must be assigned in the Inspector; neither
 * branch of the change handler takes any action.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameViewAspectRatio : MonoBehaviour
{
    [SerializeField] private Dropdown dropdown;

    void Awake()
    {
        dropdown.onValueChanged.AddListener(OnChangeValue);
    }

    private void OnChangeValue(int value)
    {
        switch (value)
        {
            default: //直式9:16
                break;
            case 0:
                break;
        }
    }
}
