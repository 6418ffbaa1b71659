/*
 * Caches the GameManager on this object at Start; the GUI and update hooks are empty.
 */
using UnityEngine;

public class CYRETIX_CHCheat : MonoBehaviour
{
	GameManager gm;

	void Start()
	{
		gm = transform.GetComponent<GameManager>();
	}

	void OnGUI()
	{
	}

	void Update()
	{
	}
}
