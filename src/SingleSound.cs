using UnityEngine;

public class SingleSound : MonoBehaviour {
	
	private bool b_Playing;
	private float f_StartTime;
	
	public void Setup(AudioClip _au, float _pitch){
		audio.clip = _au;
		audio.pitch = _pitch;
	}
	
	/// <summary>
	/// Repeat calls while the sound is playing are ignored.
	/// </summary>
	public void Play(float _delay = 0.0f){
		if (b_Playing == false){
			audio.PlayDelayed(_delay);
			f_StartTime = Time.realtimeSinceStartup + _delay;
		}
		b_Playing = true;
	}
	
	void Update(){
		if (b_Playing){
			// Once the clip stops, the object removes itself. A delayed clip that has not yet
			// started reports that it is not playing, so it is kept until its start time.
			if (audio.isPlaying == false && Time.realtimeSinceStartup >= f_StartTime){
				b_Playing = false;
				Destroy(gameObject);			
			}						
		}
	}
	
	public void Destroy(){
		if (audio.isPlaying){
			audio.Stop();
		}
		b_Playing = false;
		Destroy(gameObject);
	}
}
