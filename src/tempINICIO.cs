/*
 * Freezes every Player-tagged object when the scene starts, shows a 3-2-1 countdown in the texto
 * label, then lets them move again.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class tempINICIO : MonoBehaviour {
    public GameObject texto;

	// Use this for initialization
	void Start () {
        StartCoroutine(crono());
        foreach (GameObject player in GameObject.FindGameObjectsWithTag("Player"))
        {
            player.GetComponent<Player>().mover = false;
        }
    }
	
	// Update is called once per frame
	void Update () {
		
	}
    private void StarGame()
    {
        foreach (GameObject player in GameObject.FindGameObjectsWithTag("Player"))
        {
            player.GetComponent<Player>().mover = true;
        }
    }
    IEnumerator crono()
    {
        texto.GetComponent<Text>().text = "3";
        yield return new WaitForSeconds(1);
        texto.GetComponent<Text>().text = "2";
        // The waits are 1, 1.25 and 1.34 seconds, so "SMASH!!" appears about 3.59 seconds after
        // Start.
        yield return new WaitForSeconds(1.25f);
        texto.GetComponent<Text>().text = "1";
        yield return new WaitForSeconds(1.34f);
        texto.GetComponent<Text>().text = "SMASH!!";
        // Players are looked up by tag again here, so only Player-tagged objects present at this
        // moment are released.
        StarGame();
    }
}
