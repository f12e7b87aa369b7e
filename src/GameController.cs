/*
 * Ends the match and runs short slow-motion bursts. Winner shows the win canvas with the winner's
 * number, marks one player object as winner and the other three as losers, stops the zone bars and
 * switches the camera to its end-of-match mode. The two SlownMotion overloads lower
 * Time.timeScale, and SlownCrono restores it afterwards.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;


public class GameController : MonoBehaviour
{
    public GameObject particulasDeDestaque;
    public GameObject textoGanador;
    public GameObject canvasWin;
    public GameObject j1;
    public GameObject j2;
    public GameObject j3;
    public GameObject j4;

    // Start is called before the first frame update
    void Start()
    {       
       
    }

    // Update is called once per frame
    void Update()
    {

    }

    

    public void Winner(int i)
    {
        canvasWin.SetActive(true);
        // A value of i outside 1 to 4 still shows the canvas and its number, but calls neither
        // Ganador nor Perdedor.
        textoGanador.GetComponent<Text>().text = i + "";

        if (i == 1)
        {
            j1.GetComponent<Player>().Ganador();
            j2.GetComponent<Player>().Perdedor();
            j3.GetComponent<Player>().Perdedor();
            j4.GetComponent<Player>().Perdedor();
        }
        if (i == 2)
        {
            j1.GetComponent<Player>().Perdedor();
            j2.GetComponent<Player>().Ganador();
            j3.GetComponent<Player>().Perdedor();
            j4.GetComponent<Player>().Perdedor();
        }

        if (i == 3)
        {
            j1.GetComponent<Player>().Perdedor();
            j2.GetComponent<Player>().Perdedor();
            j3.GetComponent<Player>().Ganador();
            j4.GetComponent<Player>().Perdedor();
        }

        if (i == 4)
        {
            j1.GetComponent<Player>().Perdedor();
            j2.GetComponent<Player>().Perdedor();
            j3.GetComponent<Player>().Perdedor();
            j4.GetComponent<Player>().Ganador();
        }

        FindObjectOfType<GUIbarras>().juego = false;
        FindObjectOfType<Camara>().FindTargets();
        FindObjectOfType<Camara>().active = true;
        FindObjectOfType<Camara>().partidaAcabada = true;
    }


    public void SlownMotion()
    {
        Time.timeScale = 0.3f;
        StartCoroutine(SlownCrono(null));
    }

    public void SlownMotion(Vector2 toSet)
    {
        Time.timeScale = 0.2f;
        GameObject instance = Instantiate(particulasDeDestaque, toSet, Quaternion.identity);
        StartCoroutine(SlownCrono(instance));
    }

    IEnumerator SlownCrono(GameObject g)
    {
        // WaitForSeconds runs on scaled time, so the real pause is longer: 0.09 / 0.3 = 0.3 s for
        // the plain call, and 0.09 / 0.2 = 0.45 s when particles are spawned.
        yield return new WaitForSeconds(0.09f);
        Time.timeScale = 1;

        // Only the positional overload passes an instance; the plain one passes null, so nothing
        // is destroyed.
        if (g != null)
        {
            Destroy(g.gameObject);
        }

    }

}
