/*
 * Plays a frame-by-frame animation across several atlases in turn, using the UISprite on this
 * GameObject. Awake builds one sorted name list per atlas, filtered by prefix. TickAnimation then
 * shows one frame and calls itself again through Invoke every rate seconds. Pausing only cancels
 * that chain. Stopping and playing also rewind to the first frame, and a non-looping run that
 * finishes sends the stored callback.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// MultiAtlasSpriteAnimation
/// </summary>
public class MultiAtlasSpriteAnimation : MonoBehaviour
{
	private GameObject CallBackObject;
	private string CallBackMethod;

	/// <summary>
	/// The method name is later sent with SendMessage and DontRequireReceiver, so a name with no
	/// receiver is ignored without an error.
	/// </summary>
	public void method_SetCallBack (GameObject callBackObject, string callBackMethod)
	{
		this.CallBackObject = callBackObject;
		this.CallBackMethod = callBackMethod;
	}

	
	
	public int Framerate = 7;
	public UIAtlas[] Atlases;
	public string PrefixName = "";
	public bool PlayOnStart = false;
	public bool ApplyLoop = false;
	
	
	//-------------------------------------------
	private UISprite script_Sprite;
	private List<string>[] mSpriteNames;
	
	private float rate;
	private int currentAtlasIndex = 0;
	private int currentSpriteIndex = 0;

	[ContextMenu("PLAY")]
	public void method_PlayAnimation ()
	{
		this.method_PlayAnimation ( false );
	}
	public void method_PlayAnimation (bool IsLoop)
	{
		this.ApplyLoop = IsLoop;
		this.method_ResetAnimation ();
		this.Invoke ("TickAnimation",0);
	}
	
	public void method_StopAnimation ()
	{
		this.method_StopAnimation( true );
	}
	public void method_StopAnimation (bool IsReset)
	{
		this.CancelInvoke ("TickAnimation");
		if (IsReset){
			this.method_ResetAnimation ();
		}
	}
	[ContextMenu("PLAY PAUSED")]
	public void method_PlayPausedAnimation ()
	{
		this.Invoke ("TickAnimation",0);
	}
	
	[ContextMenu("PAUSE")]
	public void method_PauseAnimation ()
	{
		this.CancelInvoke ("TickAnimation");	
	}
	
	
	public void method_ResetAnimation ()
	{
		// Framerate is read only here, so a change takes effect at the next reset; for example, 7
		// gives a delay of about 0.143 s per frame.
		this.rate = 1/((float)this.Framerate);
		this.currentAtlasIndex = 0;
		this.currentSpriteIndex = 0;
		
		this.script_Sprite = this.gameObject.GetComponent<UISprite>();
		
		this.script_Sprite.atlas = this.Atlases[0]; // 包含多个AtlasSprite, need to set atlas for all
		// mSpriteNames stays null until Awake has sorted the names, so a reset before that sets
		// only the atlas.
		if (this.mSpriteNames != null) {
			this.script_Sprite.spriteName = this.mSpriteNames[this.currentAtlasIndex][this.currentSpriteIndex];
		}
		this.script_Sprite.MakePixelPerfect();//設大小		
		
	}

	private void method_SortSpriteAnimation ()
	{
		// 依序對圖pack排序
		this.mSpriteNames = new List<string>[this.Atlases.Length];
		// 將aspriteList調換成mSpriteNames (可能有PrefixName過濾)
		for (int i = 0; i < this.Atlases.Length; i++) {
			// Each list is sorted by plain string order, so unpadded numbers play as walk1,
			// walk10, walk2; frame names need numbers of equal width to play in order.
			mSpriteNames[i] = new List<string>();
			mSpriteNames[i].Clear();
			var tempAtlasList = this.Atlases[i].spriteList;
			for (int j = 0, jMax = tempAtlasList.Count; j < jMax; j++) {
				var tempData = tempAtlasList[j];
				if (string.IsNullOrEmpty(PrefixName) || tempData.name.StartsWith(PrefixName)) {
					mSpriteNames[i].Add(tempData.name);
				}
			}
			// 排序mSpriteNames
			mSpriteNames[i].Sort();
		}
	}

	private void TickAnimation()
	{
		// An index past the end of the current atlas's list moves to frame 0 of the next atlas;
		// for example, lists of 3 and 2 names play atlas 0 frames 0-2, then atlas 1 frames 0-1.
		if (this.currentSpriteIndex >= this.mSpriteNames[this.currentAtlasIndex].Count)
		{
			this.currentSpriteIndex = 0;
			this.currentAtlasIndex++;
			if (this.ApplyLoop)
			{
				if (this.currentAtlasIndex >= this.Atlases.Length)
				{
					this.currentAtlasIndex = 0;
				}
			}
			else
			{
				if (this.currentAtlasIndex >= this.Atlases.Length)
				{
					this.CancelInvoke ("TickAnimation");
					if (this.CallBackObject)
					{
						this.CallBackObject.SendMessage (this.CallBackMethod,SendMessageOptions.DontRequireReceiver);
					}
					return;
				}
			}
			this.script_Sprite.atlas = this.Atlases[this.currentAtlasIndex];
		}

		this.script_Sprite.spriteName = this.mSpriteNames[this.currentAtlasIndex][this.currentSpriteIndex];
		this.script_Sprite.MakePixelPerfect();
		
		
		this.currentSpriteIndex++;
		this.Invoke ("TickAnimation",this.rate);
	}
	
	
	void Awake(){
		this.method_SortSpriteAnimation ();
		this.method_ResetAnimation ();
	}
	
	void Start () {
		if (this.PlayOnStart)
		{
			this.method_PlayAnimation (this.ApplyLoop);
		}
	}
	

}
