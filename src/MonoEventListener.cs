/*
 * Clears Method.IsApplicationQuit on Awake and sets it when the application quits.
 */
using UnityEngine;

public class MonoEventListener : MonoBehaviour
{
    private void Awake() {
        Method.IsApplicationQuit = false;
    }


    private void OnApplicationQuit() {
        Method.IsApplicationQuit = true;
    }
}
