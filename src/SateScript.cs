using UnityEngine;
using System.Collections;

public class SateScript : MonoBehaviour {

	public GameObject instanciador, satelite;
	public bool isSat;
	public float screenLimitRight = 22.94f;
	public float screenLimitLeft = -15.54f;
	float velLanzamiento = -1100; // Tiene que ser negativo... me da mucha rabia este sistema de coordenadas de unity
	public float tiempoparalisis = 0.2f;
	public float timesetforSats = 1;



	void OnTriggerEnter (Collider other){
		// Si el player choca contra el satelite se le aplica un viscoso impulso para que se quede ahi estancado durante unas fechas, me dio por hacerlo de esta froma para que tuvieran consecuencias los players entre si.
		if (other.transform.CompareTag ("Player")) {
			// Negative y pushes the player down the screen and stuns briefly so the push is not
			// steered away at once.
			other.gameObject.GetComponent <Rigidbody> ().AddForce (new Vector2 (0, velLanzamiento));
			other.gameObject.GetComponent <Player> ().Paralizar (tiempoparalisis);
		}

	}

	// El impulso de la velocidad en la que se mueve
	public void MoverSat(){
		// Steps 0.05 units per frame, so the satellite's speed depends on frame rate.
		satelite.GetComponent <Transform> ().position = new Vector3 (transform.position.x + 0.05f, transform.position.y, transform.position.z); 
	}

	// Comprobar si ha salido por la derecha de la pantalla para destruirse, si ha muerto porque se ha caido en la fosa del lado derecho basicamente..
	public void CheckDestroySat() {
		// Past the right limit the satellite is destroyed and another is requested at once.
		if (satelite.transform.position.x > screenLimitRight) {
			isSat = false;
			Destroy (satelite);
			StartCoroutine (createSatellitesAgain(timesetforSats));
		}
	}

	// Tiene sentido no? si aqui destruimos la copia y aqui hago que vuelva a crearse un nuevo satelite, en mi caso instanciador al script
	IEnumerator createSatellitesAgain(float t){
		// CrearSat runs before the wait, so the delay does not hold back the new satellite.
		if (isSat == false) {
			instanciador.GetComponent <FlyingPUps> ().CrearSat ();
		}
		yield return new WaitForSeconds(t);
	}

	// Determinamos en Start que estamos utilizanzo ese satelite por ahi
	void Start () {
			
		isSat = true;

	}

	void Update () {
		MoverSat ();
		// Solo cuenta para verificar que ese satelite existe realmente, que se ha creado.
		CheckDestroySat ();
	}
}
