/*
 * Plays on-enable, press, release and idle clips on a Button through an Animator whose base
 * controller clips are replaced per instance by an override controller. Each frame, Update turns
 * mouse or Android touch input into a state. It writes that state to the Animator's "ANIM_STATE"
 * integer only when the state changed and either this button is the selected object or the idle
 * loop applies. OnEnable replays the enable animations, except on the first enable, and OnDisable
 * cancels pending delayed calls and restores the position and scale recorded in Awake.
 */
using UnityEngine;

using UnityEngine.EventSystems ;
using UnityEngine.UI;

using UnityEngine.SceneManagement;

[RequireComponent(typeof(Button))]

public class CanvasButtonAnimation : MonoBehaviour {

	#region Variable declaration

	int enabledCount;
	/// <summary>
	/// prevState holds the last handled state; Update returns early while currState equals it.
	/// </summary>
	int currState,  prevState;

	/// <summary>
	/// These values match the Animator's "ANIM_STATE" integer, though Update only ever writes NONE,
	/// BEGAN or ENDED to it.
	/// </summary>
	public enum ANIM_STATE{
		NONE = 0,
		BEGAN = 1,
		ENDED = 2,
		ON_ENABLED = 3
	};

	public RuntimeAnimatorController controllerName;
	public bool hasNoTouchAnim, hasOnEnabledAnim, playEnabledOnlyOnce;

	public float onEnabledDelayTime;
	

	bool isPlayingNoTouchAnim;

	public AnimationClip OnEnabledAnim;
	public AnimationClip OnPressedAnim;
	public AnimationClip OnEndAnim;
	public AnimationClip IdleAnim;

	AnimatorOverrideController AnimOverRider;

	Animator anim;

	RectTransform transBeforeAnim;

	Vector3 scaleBeforeAnim;

	Vector3 anchoredPositionBeforeAnim;


	#endregion


	#region Unity default Functions

	void Awake () {

		// An Animator the button already carries is used; one is added only when there is none.
		if (GetComponent <Animator > () == null)
			anim = gameObject.AddComponent <Animator > ();
		else
			anim = gameObject.GetComponent <Animator > ();

		anim.runtimeAnimatorController = controllerName;

		AnimOverRider = new AnimatorOverrideController ();

		AnimOverRider.runtimeAnimatorController = anim.runtimeAnimatorController;
		// Each key is a clip name in the base controller, replaced here by this button's own clip.
		AnimOverRider["ButtonOnEnabledAnim"] = OnEnabledAnim; 
		AnimOverRider["ButtonOnPressAnim"] = OnPressedAnim; 
		AnimOverRider["ButtonOnEndAnim"] = OnEndAnim; 
		AnimOverRider["ButtonNoneAnimation"] = IdleAnim; 
		anim.runtimeAnimatorController = AnimOverRider;

		anim.SetInteger ("ANIM_STATE", (int)ANIM_STATE.NONE);
	 
		enabledCount = 0;
		transBeforeAnim = GetComponent <RectTransform > ( );

		// Captured once so OnDisable can undo any offset or scaling left by an animation cut off
		// mid-play.
		anchoredPositionBeforeAnim = transBeforeAnim.anchoredPosition ;

		scaleBeforeAnim = transBeforeAnim.localScale;

	}

	void OnDisable () {

		CancelInvoke ();

		transBeforeAnim.anchoredPosition  = anchoredPositionBeforeAnim;
		transBeforeAnim.localScale = scaleBeforeAnim;
		
	
	}

	void OnEnable () {

		// The post-increment makes the first enable, right after Awake, return with the count at
		// 1; later enables replay the animations.
		if (enabledCount++ == 0)
			return;

		 
		if (hasNoTouchAnim) { //a custom loop animation like pull-down animation

			if (onEnabledDelayTime == 0f ) {
				anim.SetBool ("hasNoTouchAnim", true);
			}
			else if (hasNoTouchAnim && onEnabledDelayTime != 0f ) {//hasNoTouchAnim && onEnabledDelayTime != 0
					
					// The delayed start is dropped by CancelInvoke if the button is disabled
					// before it fires.
					Invoke ("playDelayedOnEnabledAnim", onEnabledDelayTime);
			}
		}


		if (hasOnEnabledAnim) { //on enabled anim like coin on level end
			 
			currState = (int)ANIM_STATE.ON_ENABLED;
			anim.Play("OnEnabled");
		}
		 
		// -1 matches no state, so the next Update always passes the same-state check.
		prevState = -1; //so when on enable okays it gets
		isPlayingNoTouchAnim = false;

		// Clears the flag after this replay, so later enables skip the enable clip.
		if (playEnabledOnlyOnce) {
			hasOnEnabledAnim = false;
		}
	}


	void playDelayedOnEnabledAnim () {
		anim.SetBool ("hasNoTouchAnim", true);
	}

	void Update () {
		
		if (Input.GetMouseButtonDown(0) ||
			Input.GetMouseButton(0) ||
			Input.GetMouseButtonUp(0) ||
			(UnityEngine.Application.platform == RuntimePlatform.Android && Input.touchCount >0)) 
		{

			if (Input.GetMouseButtonDown(0) || Input.GetMouseButton(0) ||
				(UnityEngine.Application.platform == RuntimePlatform.Android && 
				(Input.GetTouch (0).phase == TouchPhase.Began || Input.GetTouch (0).phase == TouchPhase.Moved))) 
			{
				currState = (int)ANIM_STATE.BEGAN;

			} 
			else if (Input.GetMouseButtonUp (0) ||
				(UnityEngine.Application.platform == RuntimePlatform.Android &&
				(Input.GetTouch (0).phase == TouchPhase.Ended || Input.GetTouch (0).phase == TouchPhase.Canceled))) 
			{
				currState = (int)ANIM_STATE.ENDED;

			} 
			else 
			{

				currState = (int)ANIM_STATE.NONE;

			}


		} 
		else 
		{

			currState = (int)ANIM_STATE.NONE;
		}


		if (currState == prevState) { // same state, no need for update
			 
			return;
		}


		if (currState == (int)ANIM_STATE.NONE && isPlayingNoTouchAnim) { //has None anim state and trys to play it...no need for 
			return;
		}




		if (currState == (int)ANIM_STATE.NONE && hasNoTouchAnim && isPlayingNoTouchAnim) {
			return;
		}

		// && binds tighter than ||, so this reads (NONE and hasNoTouchAnim) or this button is
		// selected; presses on other buttons change nothing here.
		if (currState == (int)ANIM_STATE.NONE && hasNoTouchAnim || EventSystem.current.currentSelectedGameObject == (this.gameObject)) {

			if (currState == (int)ANIM_STATE.NONE) {
				anim.SetInteger ("ANIM_STATE", (int)ANIM_STATE.NONE);
			} else if (currState == (int)ANIM_STATE.BEGAN) {
				
				anim.SetInteger ("ANIM_STATE", (int)ANIM_STATE.BEGAN);
			} else if (currState == (int)ANIM_STATE.ENDED) {
				
				anim.SetInteger ("ANIM_STATE", (int)ANIM_STATE.ENDED);
			}


			if (currState == (int)ANIM_STATE.NONE && hasNoTouchAnim) { //already playing the idle touch anim state..so no need for repeat call
				isPlayingNoTouchAnim = true;
			} else {
				isPlayingNoTouchAnim = false;
			}
		}


		// Recorded even when nothing was sent, so a repeated state is not re-evaluated next frame.
		prevState = currState;
		 
	}


	#endregion

}
