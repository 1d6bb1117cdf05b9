/*
 * Shows and hides EffectTarget with alpha fades. Showing activates the target, starts the fade in
 * and schedules removal of the tweener. Hiding fades out in a coroutine and deactivates the target
 * once the fade's delay and duration have passed. The instant path skips coroutines and applies
 * the end state at once.
 */
using UnityEngine;
using System.Collections;

public class UIShowCtrller_Alpha : UIShowCtrllerBase {

	public TweenAlphaStruct OnActiveShow;
	public TweenAlphaStruct OnDeactiveShow;

	public void SetActive(bool tf) {
		this.SetActive(tf, false);
	}

	public override void SetActive(bool tf, bool instant = false) {
		if (instant) {
			// Stopping coroutines first cancels any pending deactivation, so it cannot undo the
			// state set here.
			this.StopAllCoroutines();
			if (tf) {
				if (this.OnActiveShow.Enable) {
					OnActiveShow.OnInstant();
				}
			} else {
				if (this.OnDeactiveShow.Enable) {
					OnDeactiveShow.OnInstant();                    
				}	
			}
			this.EffectTarget.SetActive(tf);
		} else {
			if (tf) {
				if (this.OnActiveShow.Enable) {
					if (!this.EffectTarget.activeSelf) {
						this.EffectTarget.SetActive(true);
					}
					OnActiveShow.Execute();
					// 避免Scene中途轉換的時候，Scene中的gameObject已被destroy，但是這邊的colde還在進行中，以致在執行StartCoroutine出現錯誤
					if (this.gameObject.activeInHierarchy) {
						this.StopAllCoroutines();
						// 避免Scene中途轉換的時候，Scene中的gameObject已被destroy，但是這邊的colde還在進行中，以致在執行StartCoroutine出現錯誤
						if (this.gameObject.activeInHierarchy) {
							this.StartCoroutine(this.AutoRemoveComponent(OnActiveShow));
						}
					}
				}	
			} else {
				// When the hide tween is not enabled, the non-instant path leaves the target
				// active.
				if (this.OnDeactiveShow.Enable) {
					// 避免Scene中途轉換的時候，Scene中的gameObject已被destroy，但是這邊的colde還在進行中，以致在執行StartCoroutine出現錯誤
					if (this.gameObject.activeInHierarchy) {
						this.StopAllCoroutines();
						this.StartCoroutine(this.WaitForDeactive());
					}
				}	
			}
		}
	}

	private IEnumerator WaitForDeactive() {
		OnDeactiveShow.Execute();
		// Deactivation waits for the delay plus the fade: a Delay of 0.2 and a Duration of 0.5
		// disable the target after 0.7 seconds.
		float duration = OnDeactiveShow.Delay + OnDeactiveShow.Duration;
		yield return new WaitForSeconds(duration);
		this.EffectTarget.SetActive(false);
	}

	[ContextMenu("設定自己為目標物件")]
	private void SetSelfObject() {
		this.EffectTarget = this.gameObject;
		this.Awake();
	}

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
