/*
 * Plays clips from a table looked up by name. The first instance to Start becomes the static use
 * and builds a template object with SingleSound and AudioSource; later instances destroy their own
 * object. Play clones that template once per sound. The playSound overloads instead call
 * PlayOneShot on an existing AudioSource.
 */
using UnityEngine;

public class AudioStore : MonoBehaviour 
{
	public GameObject 			go_SFX;							// Set to the Sound Prefab
	public AudioPack[] 			store;							// Your AudioClips
	public static AudioStore 	use;							// Static Instance for the JS code
	SingleSound ss;
	GameObject go;
	public static bool b_Mute;

	void Start()
	{
		b_Mute = false;

		if(use == null)
		{
			AudioStore.use = this;
			
			// Replaces any prefab assigned in the inspector with a built template.
			use.go_SFX = new GameObject();
			use.go_SFX.transform.parent = use.transform;
			use.go_SFX.name = "SS_original";
			use.go_SFX.AddComponent<SingleSound>();
			AudioSource audioSource = use.go_SFX.AddComponent<AudioSource>();
			audioSource.playOnAwake = false;
			// A panLevel of 0 makes the source play fully 2D, with no 3D positioning.
			audioSource.panLevel = 0f;
		}
		else
			GameObject.Destroy(gameObject);
	}

	public static void Play(string _str, float _pitch = 1.0f)
	{
		if(use == null)
			return;
		if(b_Mute)
			return;

		// Each call makes a new child named after the requested sound. b_Mute or a missing store
		// makes the call do nothing.
		use.go = GameObject.Instantiate(use.go_SFX) as GameObject;
		use.go.transform.parent = use.transform;
		use.go.name = _str;
		use.ss = use.go.GetComponent<SingleSound>();
		// An unknown name passes a null clip.
		use.ss.Setup( use.getAudioClip(_str), _pitch);
		use.ss.Play(0f);
	}

	// JS Hack - compile crash!
	void PlayJS(string _str)
	{
		Play(_str, 1.0f);
	}

	void PlayJS(string _str, float _pitch = 1.0f)
	{
		Play(_str, _pitch);
	}
	
	public void playSound(string name)
	{
		
		playSound(name, 1);
	}
	
	public void playSound(string name,int vol)
	{
		// Uses this object's own AudioSource; vol is the volume scale, so 1 is full volume.
		audio.PlayOneShot(getAudioClip(name),vol);
	}
	
	public void playSound(AudioSource audSource,string name)
	{
		audSource.PlayOneShot(getAudioClip(name));
	}
	
	public void playSound(AudioSource audSource,string name,int vol)
	{
		audSource.PlayOneShot(getAudioClip(name),vol);
	}
	
	int getAudioIndex(string audName)
	{
		// Returns 0 both for a match on the first entry and for no match, so callers cannot tell
		// the two apart.
		for (int i=0;i<store.Length;i++)
			if (store[i].name==audName)
				return i;
			
		return 0;
	}
	
	int getAudioIndex(AudioClip audClip)
	{
		for (int i=0;i<store.Length;i++)
			if (store[i].clip==audClip)
				return i;
			
		return 0;
	}
	
	AudioClip getAudioClip(string audName)
	{
		// The first entry with the name wins; returns null if no entry matches.
		for (int i=0;i<store.Length;i++)
			if (store[i].name==audName)
				return store[i].clip;
			
		return null;
	}
	
}
