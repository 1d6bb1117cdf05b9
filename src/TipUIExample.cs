using UnityEngine;

public class TipUIExample : TipUIBase {

    public GameObject AssignTarget;

	// Update is called once per frame
	public void Update () {
	
        if(AssignTarget == null)
            return;

        // The position is recomputed every frame, so the tip follows a moving target and any
        // change in screen size.
        SetTarget(AssignTarget);

	}
}
