/*
 * Shows and hides EffectTarget with position tweens. Showing activates the target, starts the move
 * and schedules removal of the tweener. Hiding starts the move in a coroutine and deactivates the
 * target after its delay and duration. The instant flag is not read, so every call animates.
 */
using UnityEngine;
using System.Collections;

public class UIShowCtrller_Position : UIShowCtrllerBase {
	public TweenPositionStruct OnActiveShow;
	public TweenPositionStruct OnDeactiveShow;

	public override void SetActive(bool tf, bool instant = false) {
		if (tf) {
			if (this.OnActiveShow != null && OnActiveShow.Enable) {
				if (!this.EffectTarget.activeSelf) {
					this.EffectTarget.SetActive(true);
				}
				OnActiveShow.Execute();
				// 避免Scene中途轉換的時候，Scene中的gameObject已被destroy，但是這邊的colde還在進行中，以致在執行StartCoroutine出現錯誤
				if (this.gameObject.activeInHierarchy) {
					// Restarting coroutines cancels a pending hide, so a show that follows a hide
					// is not undone later.
					this.StopAllCoroutines();
					this.StartCoroutine(this.AutoRemoveComponent(OnActiveShow));
				}
			}
		} else {
			if (this.OnDeactiveShow != null && OnDeactiveShow.Enable) {
				// 避免Scene中途轉換的時候，Scene中的gameObject已被destroy，但是這邊的colde還在進行中，以致在執行StartCoroutine出現錯誤
				if (this.gameObject.activeInHierarchy) {
					this.StopAllCoroutines();
					this.StartCoroutine(this.WaitForDeactive());
				}
			}
		}
	}

	private IEnumerator WaitForDeactive() {
		OnDeactiveShow.Execute();
		// For example, a Delay of 0 and a Duration of 1 deactivate the target one second after the
		// hide starts.
		float duration = OnDeactiveShow.Delay + OnDeactiveShow.Duration;
		yield return new WaitForSeconds(duration);
		this.EffectTarget.SetActive(false);
	}

	[ContextMenu("設定自己為目標物件")]
	private void SetSelfObject() {
		this.EffectTarget = this.gameObject;
		this.Awake();
	}

	/// <summary>
	/// EffectTarget defaults to this object, and both tween settings are bound to it so that
	/// Execute has a target.
	/// </summary>
	void Awake() {
		if (this.EffectTarget == null) {
			this.EffectTarget = this.gameObject;
		}

		if (this.OnActiveShow != null) {
			this.OnActiveShow.Init(this.EffectTarget);
		}
		if (this.OnDeactiveShow != null) {
			this.OnDeactiveShow.Init(this.EffectTarget);
		}
	}
}
