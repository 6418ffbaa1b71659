using UnityEngine;

/// <summary>
/// One named clip of the AudioStore.
/// </summary>
[System.Serializable]
public class AudioPack {
	public string name;
	public AudioClip clip;
}
