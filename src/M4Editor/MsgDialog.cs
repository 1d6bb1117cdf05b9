/*
 * Shows a message: the Text property reads and writes the string of a serialized UI Text.
 */
using Battlehub.UIControls;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace M4Editor
{
    public class MsgDialog : MonoBehaviour
    {
        [SerializeField]
        Text text;

        public string Text {
            get {
                return text.text;
            }
            set {
                text.text = value;
            }
        }
    }
}
