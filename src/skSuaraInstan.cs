/*
 * The script on the sound prefabs: the sound plays, and the object is destroyed when it ends.
 */
using UnityEngine;

public class skSuaraInstan : MonoBehaviour {
	protected AudioSource suara;

	void Start () {
		suara = GetComponent<AudioSource>();
		if (suara != null && !suara.isPlaying) suara.Play();
	}

	void Update () {
		if (suara == null || (!suara.isPlaying && !suara.loop)) Destroy(gameObject);
	}
}
