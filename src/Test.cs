using UnityEngine;
using Connect;

/// <summary>
/// Polls the T key every frame without acting on it.
/// </summary>
public class Test : MonoBehaviour
{
	// Use this for initialization
	void Start ()
	{
		
	}
	
	// Update is called once per frame
	void Update ()
	{
		if(Input.GetKeyDown(KeyCode.T))
		{
		}
	}
}
