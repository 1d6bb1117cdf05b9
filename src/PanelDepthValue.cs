/*
 * Holds a panel and an offset so the panel's depth follows a shared base; for example, a base of
 * 10 with an offset of 1 gives depth 11.
 */
using UnityEngine;

[System.Serializable]
public class PanelDepthValue
{
	public UIPanel Panel;

	public int Offset = 1;

	public PanelDepthValue()
	{
		Offset = 1;
	}

	/// <summary>
	/// 設定層數
	/// </summary>
	/// <param name="baseDepth"></param>
	public void SetDepth(int baseDepth)
	{
		if (Panel)
		{
			Panel.depth = baseDepth + Offset;
		}
	}
}
