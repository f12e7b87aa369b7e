/*
 * Plays one randomly chosen clip from sonidos on the attached AudioSource at start.
 */
using UnityEngine;

public class RandonSound : MonoBehaviour {

	public AudioClip[] sonidos = new AudioClip[2];

	void  Start (){
		playSound();
	}

	public void playSound(){
		// Integer Random.Range excludes its upper bound, so each index stays inside the array.
		GetComponent<AudioSource>().clip = sonidos[Random.Range(0,sonidos.Length)];
		GetComponent<AudioSource> ().Play ();
	}

	void Update () {
	
	}
}
