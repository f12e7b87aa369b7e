using UnityEngine;
using System.Collections;

public class TriggerFueraZona : MonoBehaviour {

	// Lo mas importantes es la particula de hijo 0 y 1 de particulasExplosion
	// En fin que he añadido la particula de exploison y un textmesh de hijo he puesto y esas cosas, la explosion y el indicador de la antena
	public GameObject particulasExplosion, antena;
	// La camara de los players, se le resetean los players en cada movimiento y se le aplica un shake y tal
	public GameObject cameraParent;
	// Puntos spawneo de los players, todos se le asignan alguno despues de recivir Respawn, y puntos extra para determinados powerups.
	public GameObject[] spawnPoints = new GameObject[4];
	// Las frases del textmesh 3d de la antena XD
	private string[] frases = {"No signal", "ouch", "boom", "has the game ended?", "Disconnected", "Please, stand by", "technical difficulties..", "error 404: player not found", "wow", "much power", 
		"Awesome", "( ͡° ͜ʖ ͡°)","( ͡° ͜ʖ ͡°)", "Signal losse", "No Wifi", "this not is the way :(",};

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	// Cuando algun flayer, ai , o satelite sale del trigger pasan cosas, aunque esta cogido SOLO para el tema del player y el satelite...
	// Me levan los dos al fondo del trigger que se situa debajo de la pantalla # esto me ha soprendido
	public void OnTriggerExit (Collider other){
		// Fires when a player leaves the play zone, that is, falls off the screen.
		if(other.transform.CompareTag("Player")){
			// Crear la explosion
			SalidaPlayer (other.transform.position,other.gameObject);
			//Desactivamos el player sea cual sea
			other.gameObject.SetActive (false);
			// Y hace un pequeño shake de la camara
			cameraParent.GetComponent <Animation> ().Play();
		}
	}

	// Instancia el particulas explosion y selecciona una frase aleatoria del array frases par el texto de la antena
	void SalidaPlayer (Vector3 pos, GameObject player){
		GameObject a = Instantiate (particulasExplosion,pos,Quaternion.identity);
		// Child 0 of the explosion is turned to face the antenna; child 1 must hold a TextMesh.
		a.transform.GetChild(0).LookAt(antena.transform);
		// The int range excludes the max, so every phrase, the last included, can be chosen.
		a.transform.GetChild (1).GetComponent <TextMesh>().text = frases [Random.RandomRange(0,frases.Length)];
		// Empiezan las corutinas de este player ahora
		StartCoroutine (DeleteParticles(a, player));
		// Y desactivamos la camara mientras se produce esta transicion
		FindObjectOfType <Camara>().active = false;
	}
	// El IEnumerator de eliminar las particulas y spawnear su player
	IEnumerator DeleteParticles (GameObject g, GameObject player){
		// The respawn comes 1 s after the fall, and the particles are removed 2 s later, 3 s in
		// all.
		yield return new WaitForSeconds (1f);
		// Vuelve a movers
		FindObjectOfType <Camara> ().active = true;

		// Miramos si es un Player o un flayer
		if (player.GetComponent <Player> ()) {
			
			// Comprueba si ha caido en ese par de puntos no colineables a la izq derecha, si ha caido por ahi lo respawnea donde ha salido pero en el borde izquierdo o derecho
			// Volar
			if (GameObject.FindGameObjectWithTag ("spawnPointSat").transform.position.x > (24) || GameObject.FindGameObjectWithTag ("spawnPointSat").transform.position.x < (-38)) {
				player.GetComponent <Player>().Respawn (new Vector2 (-15, GameObject.FindGameObjectWithTag ("spawnPointSat").transform.position.y), 10);
			} else {
				player.GetComponent <Player>().Respawn (GameObject.FindGameObjectWithTag ("spawnPointSat").GetComponentInParent<Transform> ().position, 10);
			}

		} else {
			// Lo mismo pero con la IA
			player.GetComponent <IA>().Respawn (GameObject.FindGameObjectWithTag ("spawnPointSat").transform.position, 10);
		}
		// Buscamos que objetivos hay para la camara <trackingtargets>
		FindObjectOfType <Camara> ().FindTargets();
		// Otr wait for seconds de 2 para destruir las particulas, mientras se produce el resto de la transicion
		yield return new WaitForSeconds (2f);
		Destroy (g.gameObject);

	}
		

	public void IsSatelliteOut (){

	}
}
