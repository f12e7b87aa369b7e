using UnityEngine;

public class FlyingPUps : MonoBehaviour
{
    
    public GameObject satelite1;
    // Start is called before the first frame update
    void Start()
    {
        CrearSat();
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void CrearSat()
    {
        // Spawns one satelite1 at a fixed world position, only once, from Start.
        Instantiate(satelite1, new Vector3(-21,14, 0.9f),Quaternion.identity); 

 }

   
}
