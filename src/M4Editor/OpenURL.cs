/*
 * Opens the inspector-assigned url when Open is invoked.
 */
using UnityEngine;

namespace M4Editor
{
    public class OpenURL : MonoBehaviour
    {
		[SerializeField]
        string url;

		public void Open()
		{
			Application.OpenURL(url);
		}
	}

}
