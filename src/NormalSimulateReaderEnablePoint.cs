/*
 * On start, passes the assigned text asset to the reader's ParseText when a reader is set.
 */
using UnityEngine;

public class NormalSimulateReaderEnablePoint : MonoBehaviour
{
    public TextAsset TextAsset;

    public SimulateReaderBase Reader;

	void Start ()
    {
		if (Reader)
        {
            Reader.ParseText(this.TextAsset);
        }
	}
}
