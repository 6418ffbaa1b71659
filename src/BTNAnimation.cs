/*
 * Starts an iTween bounce on anim_target, and when it completes iTween calls _functionName on
 * cb_target; any other animation type does nothing.
 */
using UnityEngine;

public class BTNAnimation {

	public static void Play(ASMBTN_AnimType _animtype, GameObject anim_target, GameObject cb_target, string _functionName){
		switch(_animtype){
			
			case ASMBTN_AnimType.TOUCH_BOUNCE:					
					// Tweens from 75% of the current scale back to it over 0.45 seconds.
					iTween.ScaleFrom(
						anim_target, 
						iTween.Hash(
							"x", anim_target.transform.localScale.x*0.75f, 
							"y", anim_target.transform.localScale.y*0.75f, 
							"time", 0.45f, 
							"easingtype", iTween.EaseType.easeOutBounce,
							"oncompletetarget", cb_target,
							"oncomplete", _functionName)
						);	
				break;
				
			case ASMBTN_AnimType.LEFT_BOUNCE:					
					// Starts a quarter of the UIWidget width to the left in local space and
					// bounces back, so a 200-wide widget starts 50 units left. Needs a UIWidget on
					// anim_target.
					iTween.MoveFrom(
						anim_target, 
						iTween.Hash(
							"x", anim_target.transform.localPosition.x - (anim_target.GetComponent<UIWidget>().width * 0.25f), 
							"isLocal", true,
							"time", 0.45f, 
							"easingtype", iTween.EaseType.easeOutBounce,
							"oncompletetarget", cb_target,
							"oncomplete", _functionName)
						);	
				break;
				
			case ASMBTN_AnimType.RIGHT_BOUNCE:					
					iTween.MoveFrom(
						anim_target, 
						iTween.Hash(
							"x", anim_target.transform.localPosition.x + (anim_target.GetComponent<UIWidget>().width * 0.25f), 
							"isLocal", true,
							"time", 0.45f, 
							"easingtype", iTween.EaseType.easeOutBounce,
							"oncompletetarget", cb_target,
							"oncomplete", _functionName)
						);	
				break;
		}
	}
}
