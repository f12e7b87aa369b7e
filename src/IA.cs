/*
 * Drives a computer-controlled player that steers toward a randomly chosen Player-tagged object
 * and switches targets every 2 to 10 seconds. Update pushes it toward the target while mover is
 * true and clamps its velocity, with a doubled limit while stunned. Hitting another player while
 * moving faster triggers slow motion and, if it is moving or charged, stuns and flings the other
 * player. Respawn reactivates it, clears its stun state and gives it a launch push.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class IA : MonoBehaviour
{

    public float joyAngle;
    public float velocidad;
    public GameObject powerIndicator;
    GameObject target;
    Rigidbody rb;

    public float velToBrake = 900;
    private float maxVel = 50;
    public float playerNum = 1;
    public int powerAcumulated = 0;
    private bool mover = true;
    private bool charged = false;
    private bool canCharge = true;
    private int aturdimientos = 0;



    // Start is called before the first frame update
    void Start()
    {
        rb = GetComponent<Rigidbody>();
        // The coroutine runs to its first yield at once, so target is set before the first Update
        // uses it.
        StartCoroutine(GetNewTarget());
    }

    // Update is called once per frame
    void Update()
    {

        if (mover)
        {
            // The direction is normalized, so the push is 500 per second whatever the distance.
            // AddRelativeForce applies it in the body's local axes.
            rb.AddRelativeForce((target.transform.position - this.transform.position).normalized * Time.deltaTime * 500);
            // Assigning a Vector2 sets z to 0 and limits each axis separately to plus or minus 50.
            rb.velocity = new Vector2(Mathf.Clamp(rb.velocity.x,-maxVel,maxVel), Mathf.Clamp(rb.velocity.y,-maxVel,maxVel));

        }
        else
        {
            rb.velocity = new Vector2(Mathf.Clamp(rb.velocity.x, -maxVel*2, maxVel*2), Mathf.Clamp(rb.velocity.y, -maxVel * 2, maxVel * 2));
        }

    }


    public void OnCollisionEnter(Collision collision)
    {
        if (collision.transform.CompareTag("Player"))
        {
            // Both bodies receive the event, but only the faster one acts.
            if (rb.velocity.magnitude > collision.gameObject.GetComponent<Rigidbody>().velocity.magnitude)
            {
                FindObjectOfType<GameController>().SlownMotion(this.transform.position);
                if (mover || charged)
                {
                    print("BUM, " + rb.velocity.magnitude);
                    collision.gameObject.GetComponent<IA>().Paralizar(1);
                    // The hit body takes 1.4 times this one's velocity: at speed 20, it leaves at
                    // 28.
                    collision.gameObject.GetComponent<Rigidbody>().velocity = GetComponent<Rigidbody>().velocity * 1.4f;
                }
            }
        }
    }

    public int ControlarStamina(int Stamina)
    {
       

            // Clamps to the range 1 to 10000: 12000 gives 10000, and 0 gives 1.
            if (Stamina > 10000)
            {
                Stamina = 10000;
            }

            if (Stamina < 1)
            {
               Stamina = 1;
            }

            
        
        return Stamina;
    }

    public void Paralizar(float tiempo)
    {

        mover = false;
        // Each stun runs its own timer; movement comes back when the last running one ends.
        aturdimientos++;
        StartCoroutine(cronoToStund(tiempo));


    }

    public void Respawn(Vector2 toGo,int sp)
    {

        // Activation must come first, because a coroutine cannot be started on an inactive object.
        // Deactivating an object also stops its coroutines, so the target loop is started again
        // here.
        gameObject.SetActive(true);
        StartCoroutine(GetNewTarget());

        rb.velocity = Vector3.zero;

        transform.position = toGo;
        mover = true;
        aturdimientos = 0;

        powerAcumulated -= 30;
   
        // Values 0 to 3 push diagonally in one of four directions, 10 pushes along negative y, and
        // any other value adds no force.
        if(sp == 0)
        {
            rb.AddForce(new Vector2(500, -100));
        }
        if (sp == 1)
        {
            rb.AddForce(new Vector2(-500, -100));
        }
        if (sp == 2)
        {
            rb.AddForce(new Vector2(500, 100));
        }
        if (sp == 3)
        {
            rb.AddForce(new Vector2(-500, 100));
        }
        if (sp == 10)
        {
            rb.AddForce(new Vector2(0, -100));
        }
        else
        {
            return;
        }
        
    }

    IEnumerator cronoToStund(float t)
    {       
            yield return new WaitForSeconds(t);

            aturdimientos--;
            mover = aturdimientos == 0;

    }

    IEnumerator reduccionPeriodicaStamina(float tiemporeduc)
    {

        while (true)
        {
            yield return new WaitForSeconds(tiemporeduc);
            // Drains 2 per interval only below 200; at 200 or above, the value holds.
            if(powerAcumulated < 200)
            {
                
                powerAcumulated -= 2;
                
            }
            print(powerAcumulated);
        }
    }

    IEnumerator CronoToStopCharge()
    {
        yield return new WaitForSeconds(0.3f);
        // Movement comes back after a charge only if no stun timer is still running.
        mover = aturdimientos == 0;
        charged = false;
        rb.velocity = new Vector2(0,0);
    }

    IEnumerator cooldownCarga()
    {
        yield return new WaitForSeconds(2);
        canCharge = true;
    }

    IEnumerator GetNewTarget()
    {
        while (true)
        {
            
            
            GameObject[] gos;
            gos = GameObject.FindGameObjectsWithTag("Player");

            target = gos[Random.Range(0, gos.Length)];         
             
            yield return new WaitForSeconds(Random.Range(2f, 10f));
        }
}
}
