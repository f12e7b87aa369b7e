using UnityEngine;

/// <summary>
/// Follows the centre of the players; paused while a fallen player explodes, and closer in on the
/// winner once the match is won.
/// </summary>
public class Camara : MonoBehaviour
{
    public bool active = true;
    public bool partidaAcabada = false;
    public float distancia = -30;
    public float distanciaGanador = -12;
    public float suavizado = 2;
    private GameObject[] targets = new GameObject[0];

    void Start()
    {
        FindTargets();
    }

    // Los players activos son los objetivos de la camara
    public void FindTargets()
    {
        targets = GameObject.FindGameObjectsWithTag("Player");
    }

    void Update()
    {
        if (!active || targets.Length == 0)
        {
            return;
        }
        Vector3 centro = Vector3.zero;
        foreach (GameObject target in targets)
        {
            centro += target.transform.position;
        }
        centro = centro / targets.Length;
        // Al acabar la partida se acerca al ganador
        centro.z = partidaAcabada ? distanciaGanador : distancia;
        transform.position = Vector3.Lerp(transform.position, centro, suavizado * Time.deltaTime);
    }
}
