/*
 * Plays the clip or state named PlayName whenever the object is enabled. It uses a legacy
 * Animation if one exists and otherwise an Animator, both looked up on this object and cached.
 */
using UnityEngine;

public class SimpleEnablePlayAni : MonoBehaviour
{
    public string PlayName;

    public Animation Ani;

    public Animator Anior;



    // 每次物件被enable會執行動畫
    public void OnEnable()
    {
        // An empty name plays nothing. Exceptions from Play are swallowed, and once an Animation
        // is present the Animator is never tried, even if Play failed.
        if(!string.IsNullOrEmpty(PlayName))
        {
            if(Ani == null) 
			{ 
				Ani = gameObject.GetComponent<Animation>(); 
			}
            if(Ani != null)
            {
                try
                {
                    Ani.Play(PlayName);
                }
                catch(System.Exception)
                {
                }
                return;
            }

            if (Anior == null) 
			{ 
				Anior = gameObject.GetComponent<Animator>(); 
			}
            if (Anior != null)
            {
                try
                {
                    Anior.Play(PlayName);
                }
                catch (System.Exception)
                {
                }
                return;
            }
        }
    }
}
