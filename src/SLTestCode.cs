/*
 * Runs sample save round trips when the object starts. One object goes through the path calls and
 * another through the key calls. An int array follows. Each is saved, loaded back, logged or
 * stored, then deleted.
 */
using System;
using UnityEngine;

public class SLTestCode : MonoBehaviour
{
	public int[] iii;

	void Start()
	{
		string getSavedDataKey = "SaveTest_1";

		var firstS = new WantToSavedClass();
		firstS.PlayerName = "Ya";
		firstS.HighScore = 9999;
		// A random secret differs between runs, so the logged value shows that the load read back
		// this run's save.
		firstS.Secret = UnityEngine.Random.Range(0, 1000).ToString();
		ClientData.SaveToPath(getSavedDataKey , firstS);

		WantToSavedClass firstL = ClientData.LoadFromPath<WantToSavedClass>(getSavedDataKey);

		Debug.Log(firstL.PlayerName);
		Debug.Log(firstL.HighScore);
		Debug.Log(firstL.Secret);

		ClientData.DeleteSavedFile(getSavedDataKey);

		string getSavedDataKeyA = "SaveTest_2";

		var scondS = new WantToSavedClass();
		scondS.PlayerName = "-3-";
		scondS.HighScore = 4444;
		scondS.Secret = UnityEngine.Random.Range(0, 1000).ToString();
		ClientData.Save(getSavedDataKeyA, scondS);

		WantToSavedClass scondL = ClientData.Load<WantToSavedClass>(getSavedDataKeyA);

		Debug.LogWarning(scondL.PlayerName);
		Debug.LogWarning(scondL.HighScore);
		Debug.LogWarning(scondL.Secret);

		ClientData.DeleteSavedData(getSavedDataKeyA);


		// Uses the same key as the second round trip, after that entry's delete call.
		string getSavedDataKeyB = "SaveTest_2";
		int[] wtfff = { 1,3,5,7,9 };
		ClientData.Save(getSavedDataKeyB, wtfff);

		// The loaded array is kept in the public field so the result can be inspected after Start.
		iii = ClientData.Load<int[]>(getSavedDataKeyB);

		ClientData.DeleteSavedData(getSavedDataKeyB);
	}
	[Serializable]
	public class WantToSavedClass
	{
		public string PlayerName = "TestPlayer";
		public int HighScore {get; set;}
		public string Secret = "Nope";
	}
}
