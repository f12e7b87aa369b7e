/*
 * Acts as a capture zone for four numbered players. Trigger callbacks record which players are
 * inside, and Update grows each present player's slider every frame while juego is true.
 * WinCondition then reports the first full bar to GameController. Entering and leaving also toggle
 * an indicator object and the audio on the collider's object. GameController.Winner sets juego to
 * false, which freezes every bar.
 */
using UnityEngine;
using UnityEngine.UI;

public class GUIbarras : MonoBehaviour
{
    public bool inzone1 = false;
    public bool inzone2 = false;
    public bool inzone3 = false;
    public bool inzone4 = false;

    public Slider barra1;
    public Slider barra2;
    public Slider barra3;
    public Slider barra4;
    /// <summary>
    /// Cleared by GameController.Winner. While false, no bar grows, but the trigger flags still
    /// update.
    /// </summary>
    public bool juego = true;
    // Start is called before the first frame update
    void Start()
    {
        barra1.value = 0;
        barra2.value = 0;
        barra3.value = 0;
        barra4.value = 0;
    }

    // Update is called once per frame
    void Update()
    {



        Player1InZone();



        Player2InZone();



        Player3InZone();



        Player4InZone();
       // Runs after the four fills, so a bar that crosses 1 this frame is reported in the same
       // frame.
       WinCondition();
    }
    public void Player1InZone()
    {
        if (inzone1 && juego)
        {
            // Growth is per frame, not per second: from 0, reaching 1 takes 667 frames inside the
            // zone, about 11 s at 60 fps.
            barra1.value += 0.0015f;
            
        }
        else
        {
            return;
        }
    }

    public void Player2InZone()
    {
        if (inzone2 && juego)
        {
            barra2.value += 0.0015f;
        }
        else
        {
            return;
        }
    }

    public void Player3InZone()
    {
        if (inzone3 && juego)
        {
           barra3.value += 0.0015f;
        }
        else
        {
            return;
        }
    }

    public void Player4InZone()
    {
        if (inzone4 && juego)
        {
            barra4.value += 0.0015f;
        }
        else
        {
            return;
        }
    }
    private void OnTriggerStay(Collider other)
    {
        // Each physics step that a player stays inside sets its flag again. The player number
        // picks which of the four flags is set, and numbers outside 1 to 4 set none.
        if (other.gameObject.GetComponent<Player>().playerNum == 1)
        {
           inzone1 = true;
        }



        if (other.gameObject.GetComponent<Player>().playerNum == 2)
        {
            inzone2 = true;
        }


        if (other.gameObject.GetComponent<Player>().playerNum == 3)
        {
           inzone3 = true;
        }


        if (other.gameObject.GetComponent<Player>().playerNum == 4)
        {
            inzone4 = true;
        }
    }

    /// <summary>
    /// Checked in order 1 to 4 every frame; the first full bar wins. Bars stop filling once juego is
    /// false, but a full bar stays at 1, so Winner keeps being called for the same player.
    /// </summary>
    public void WinCondition()
    {
        if(barra1.value >= 1)
        {
            FindObjectOfType<GameController>().Winner(1);
        }

        else if (barra2.value >= 1)
        {
            FindObjectOfType<GameController>().Winner(2);
        }
        else if (barra3.value >= 1)
        {
            FindObjectOfType<GameController>().Winner(3);
        }
        else if (barra4.value >= 1)
        {
            FindObjectOfType<GameController>().Winner(4);
        }
    }
    private void OnTriggerEnter(Collider other)
    {
        // Shows the first child of the entering object's second child and unmutes its AudioSource,
        // so the object must have that hierarchy and component.
        other.transform.GetChild(1).transform.GetChild(0).gameObject.SetActive(true);
        other.gameObject.GetComponent<AudioSource>().mute = false;

    }

    private void OnTriggerExit(Collider other)
    {
        other.transform.GetChild(1).transform.GetChild(0).gameObject.SetActive(false);
        other.gameObject.GetComponent<AudioSource>().mute = true;


        // Only exit clears a flag, so a player counts as present from its first stay step until it
        // leaves.
        if (other.gameObject.GetComponent<Player>().playerNum == 1)
        {
            inzone1 = false;
        }



        if (other.gameObject.GetComponent<Player>().playerNum == 2)
        {
            inzone2 = false;
        }


        if (other.gameObject.GetComponent<Player>().playerNum == 3)
        {
            inzone3 = false;
        }


        if (other.gameObject.GetComponent<Player>().playerNum == 4)
        {
            inzone4 = false;
        }
    }
}
