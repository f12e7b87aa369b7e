using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class Player : MonoBehaviour {

    public float joyAngle;
    public float velocidad;
    public GameObject powerIndicator;
	private Rigidbody rb;
	public float velToBrake =900;
	private float maxVel = 50;
	public float playerNum = 1;
	public int powerAcumulated = 0;
	public bool mover = true;
	private bool charged = false;
	private bool canCharge = true;
	private bool ganador = false;
	private int aturdimientos = 0;

	// Use this for initialization
	void Start () {
		rb = GetComponent <Rigidbody> ();
		// Drains stamina once per second; deactivation stops the coroutine, so Respawn starts it
		// again.
		StartCoroutine (reduccionPeriodicaStamina (1));
	}

	public void Ganador (){
		mover = false;
		ganador = true;
		rb.velocity = Vector3.zero;
	}

	public void Perdedor (){
		gameObject.SetActive (false);
	}
	
	// Update is called once per frame
	void Update () {

		float movimientoX=0;
		float movimientoY=0;

		// Cuando ganas haces un lerp al obj GUI y al final reinicia el juego
		if (ganador) {
			// Lerp factor 5 * deltaTime moves the winner about a tenth of the remaining distance
			// per frame at 50 fps, so it eases into the GUIbarras object and never quite reaches
			// it.
			transform.position = Vector3.Lerp (transform.position, FindObjectOfType<GUIbarras> ().gameObject.transform.position, 5 * Time.deltaTime);
			if (Input.GetKeyDown ("joystick button 0")) {
				// The int overload of Random.Range excludes the max, so this loads scene 1, 2 or
				// 3, never the menu at 0.
				Application.LoadLevel (Random.Range (1, 4));		
			} 
		}

		// El remolino gira mas cuanta mas stamina tiene el power player XD
		powerIndicator.transform.GetChild (0).gameObject.GetComponent <Image> ().fillAmount = Mathf.Lerp (powerIndicator.transform.GetChild (0).gameObject.GetComponent <Image> ().fillAmount, powerAcumulated / 200f, 6 * Time.deltaTime);

		// Si la stamina es de 200 reproduce una linda imagen ^O^
		if (powerAcumulated >= 200) {
			// Checked first so the clip is not restarted every frame while stamina stays at 200.
			if (powerIndicator.GetComponent <Animation>().isPlaying == false){
				powerIndicator.GetComponent <Animation> ().Play ();
			}
		}
		// Si por x razon la stamina baja de 200 la vuelve a dejar en un sample al inicio y para la animacion
		if (powerAcumulated < 200) {
			if (powerIndicator.GetComponent <Animation>().isPlaying == true){
				// Sampling at time 0 puts the indicator back on the clip's first frame before
				// stopping, so it is not frozen mid-animation.
				AnimationClip anim = powerIndicator.GetComponent <Animation> ().GetClip ("ray_FULL_load");
				anim.SampleAnimation (powerIndicator, 0);
				powerIndicator.GetComponent <Animation> ().Stop ();
			}
		}
		// Each press adds 4 stamina; ControlarStamina below clamps the sum to 200 in the same
		// frame.
		if (Input.GetKeyDown ("joystick " + playerNum + " button 2")) {
			powerAcumulated += 4;
			print (powerAcumulated);			
		}
		// Carga
		if (Input.GetKeyDown ("joystick "+playerNum+" button 0")) {
			// Si puedes cargar, por que no estas atontado o en cooldowm..
			if (canCharge == true) {
				// Charging blocks a second dash and steering until CronoToStopCharge and
				// cooldownCarga release them.
				charged = true;
				canCharge = false;
				mover = false;
				rb.velocity = new Vector2 (0, 0);
				// Velocity was zeroed just above, and every branch gives axis * 7, so the dash
				// follows the stick alone.
				if (rb.velocity.x < 0) {
					if (Input.GetAxis ("Horizontal " + playerNum) > 0) {
						movimientoX = Input.GetAxis ("Horizontal " + playerNum) * 7;
					} else {
						movimientoX = Input.GetAxis ("Horizontal " + playerNum) * 7;
					}
				} else {
					if (Input.GetAxis ("Horizontal " + playerNum) < 0) {
						movimientoX = Input.GetAxis ("Horizontal " + playerNum) * 7;
					} else {
						movimientoX = Input.GetAxis ("Horizontal " + playerNum) * 7;
					}
				}
					
				if (rb.velocity.y < 0) {
					if (Input.GetAxis ("Vertical "+playerNum) > 0) {
						movimientoY = Input.GetAxis ("Vertical " + playerNum) * 7;
					} else {
						movimientoY = Input.GetAxis ("Vertical "+playerNum) * 7;
					}
				} else {
					if (Input.GetAxis ("Vertical "+playerNum) < 0) {
						movimientoY = Input.GetAxis ("Vertical " + playerNum) * 7;
					} else {
						movimientoY = Input.GetAxis ("Vertical " + playerNum) * 7;
					}
				}
				// El impulso del dash
				rb.velocity = new Vector2 (movimientoX, movimientoY);
				// Scales the dash by 4; a full stick gives 28 per axis, inside the ±100 cap that
				// applies while mover is false.
				rb.velocity = new Vector2 (gameObject.GetComponent <Rigidbody>().velocity.x*4, gameObject.GetComponent <Rigidbody>().velocity.y*4);

				// Ahora el player esta cargado, puede entrar la corutina que hara desaparecer la carga en pocos segundos y no se podra volver a cargar en otros 2
				StartCoroutine (CronoToStopCharge ());
				StartCoroutine (cooldownCarga ());
			}

		}

		//Control de estamina
		powerAcumulated = ControlarStamina(powerAcumulated);
		// Funcion de frenado auxiliar 0
		if (rb.velocity.x < 0) {
			// Pushing against the current motion uses velToBrake instead of velocidad, so turning
			// around is much quicker. A velocity of exactly 0 falls into the else branch.
			if (Input.GetAxis ("Horizontal " + playerNum) > 0) {
				movimientoX = Input.GetAxis ("Horizontal " + playerNum) * velToBrake;
			} else {
				movimientoX = Input.GetAxis ("Horizontal " + playerNum) * velocidad;
			}
		} else {
			if (Input.GetAxis ("Horizontal " + playerNum) < 0) {
				movimientoX = Input.GetAxis ("Horizontal " + playerNum) * velToBrake;
			} else {
				movimientoX = Input.GetAxis ("Horizontal " + playerNum) * velocidad;
			}
		}
		// Funcion de frenado auxiliar 1
		if (rb.velocity.y < 0) {
			if (Input.GetAxis ("Vertical "+playerNum) > 0) {
				movimientoY = Input.GetAxis ("Vertical " + playerNum) * velToBrake;
			} else {
				movimientoY = Input.GetAxis ("Vertical "+playerNum) * velocidad;
			}
		} else {
			if (Input.GetAxis ("Vertical "+playerNum) < 0) {
				movimientoY = Input.GetAxis ("Vertical " + playerNum) * velToBrake;
			} else {
				movimientoY = Input.GetAxis ("Vertical " + playerNum) * velocidad;
			}
		}

		if (mover == true) {
			// Force is scaled by deltaTime so the push per second does not depend on frame rate.
			rb.AddForce ((new Vector2 (movimientoX, movimientoY)) * Time.deltaTime);
			// Clamped per axis, so the diagonal speed can reach about 70.7 (50 * √2), not 50.
			rb.velocity = new Vector2 (Mathf.Clamp (rb.velocity.x, -maxVel, maxVel), Mathf.Clamp (rb.velocity.y, -maxVel, maxVel)); 

			//Mover la rotacion con el mismo input del player
			transform.GetChild(0).gameObject.transform.localPosition = Vector2.Lerp ( transform.GetChild(0).gameObject.transform.localPosition ,new Vector2(Input.GetAxis ("Horizontal " + playerNum), Input.GetAxis ("Vertical " + playerNum)),  4*Time.deltaTime);
			// Keeps the collider centred on the child that trails the stick, so hits land where
			// the body is drawn.
			gameObject.GetComponent <SphereCollider>().center = transform.GetChild(0).gameObject.transform.localPosition;
			// Calculo el atan para la rotacion
			joyAngle = Mathf.Atan2(movimientoX, movimientoY);
			// Rotar el Antifaz
			transform.GetChild (0).transform.GetChild (0).gameObject.transform.rotation = Quaternion.AngleAxis (-joyAngle * Mathf.Rad2Deg, Vector3.forward);
		}else {
			// While dashing or stunned the cap doubles to ±100, which lets knockbacks go beyond
			// normal walking speed.
			rb.velocity = new Vector2 (Mathf.Clamp (rb.velocity.x, -maxVel*2, maxVel*2), Mathf.Clamp (rb.velocity.y, -maxVel*2, maxVel*2)); 
		}
	}

	 

	public void OnCollisionEnter(Collision collision){
		if(collision.transform.CompareTag("Player")){			
			// Both bodies get this callback, and only the faster one applies the hit. At equal
			// speeds neither does.
			if (GetComponent <Rigidbody> ().velocity.magnitude > collision.gameObject.GetComponent <Rigidbody> ().velocity.magnitude) {				
				FindObjectOfType<GameController> ().SlownMotion (transform.position);
				if (mover == true || charged == true) {
					print ("BUM, " + GetComponent <Rigidbody> ().velocity.magnitude);
					// The tiers scale with the charger's stamina. Below 25 the victim is stunned 1
					// s at 2x the attacker's velocity; at 200 it is 3 s at 20x, then limited by
					// the victim's ±100 cap.
					if (gameObject.GetComponent <Player> ().charged == true && collision.gameObject.GetComponent <Player> ().charged == false) {
						// Choque basico gana el que ha cargado
						if (gameObject.GetComponent <Player> ().powerAcumulated < 25) {
							collision.gameObject.GetComponent <Player> ().Paralizar (1f);
							collision.gameObject.GetComponent <Rigidbody> ().velocity = gameObject.GetComponent <Rigidbody> ().velocity * 2;
							print ("choque normal");
						} else if (gameObject.GetComponent <Player> ().powerAcumulated >= 25 && gameObject.GetComponent <Player> ().powerAcumulated < 50) {
							collision.gameObject.GetComponent <Player> ().Paralizar (1.2f);
							collision.gameObject.GetComponent <Rigidbody> ().velocity = gameObject.GetComponent <Rigidbody> ().velocity * 4;
							print ("choque x2");
						} else if (gameObject.GetComponent <Player> ().powerAcumulated >= 50 && gameObject.GetComponent <Player> ().powerAcumulated < 75) {
							collision.gameObject.GetComponent <Player> ().Paralizar (1.3f);
							collision.gameObject.GetComponent <Rigidbody> ().velocity = gameObject.GetComponent <Rigidbody> ().velocity * 6;
							print ("choque x3");
						} else if (gameObject.GetComponent <Player> ().powerAcumulated >= 75 && gameObject.GetComponent <Player> ().powerAcumulated < 100) {
							collision.gameObject.GetComponent <Player> ().Paralizar (1.4f);
							collision.gameObject.GetComponent <Rigidbody> ().velocity = gameObject.GetComponent <Rigidbody> ().velocity * 8;
							print ("choque x4");
						} else if (gameObject.GetComponent <Player> ().powerAcumulated >= 100 && gameObject.GetComponent <Player> ().powerAcumulated < 125) {
							collision.gameObject.GetComponent <Player> ().Paralizar (1.6f);
							collision.gameObject.GetComponent <Rigidbody> ().velocity = gameObject.GetComponent <Rigidbody> ().velocity * 10;
							print ("choque x6");
						} else if (gameObject.GetComponent <Player> ().powerAcumulated >= 125 && gameObject.GetComponent <Player> ().powerAcumulated < 175) {
							collision.gameObject.GetComponent <Player> ().Paralizar (1.7f);
							collision.gameObject.GetComponent <Rigidbody> ().velocity = gameObject.GetComponent <Rigidbody> ().velocity * 12;
							print ("choque x7");
						} else if (gameObject.GetComponent <Player> ().powerAcumulated >= 175 && gameObject.GetComponent <Player> ().powerAcumulated < 200) {
							collision.gameObject.GetComponent <Player> ().Paralizar (2f);
							collision.gameObject.GetComponent <Rigidbody> ().velocity = gameObject.GetComponent <Rigidbody> ().velocity * 14;
							print ("choque x15");
						} else {
							collision.gameObject.GetComponent <Player> ().Paralizar (3f);
							collision.gameObject.GetComponent <Rigidbody> ().velocity = gameObject.GetComponent <Rigidbody> ().velocity * 20;
							print ("RIP");
						}
					} else if (gameObject.GetComponent <Player> ().charged == true && collision.gameObject.GetComponent <Player> ().charged == true) {
						// Los dos estan en carga, los dos se atontan...
						gameObject.GetComponent <Player> ().Paralizar (1.2f);
						// Both are stunned and neither velocity is changed.
						collision.gameObject.GetComponent <Player> ().Paralizar (1.2f);
					} else {						
						// Choque normal, ninguno ha cargado..
						// Asi es como dice la premisa atontas al otro en 1 segundo y lo lanzas cagando leches, estallido de stamina por tu parte XD
						collision.gameObject.GetComponent <Player> ().Paralizar (1);
						// Stunned victims have the ±100 cap, so 1.1x the attacker's speed can move
						// them faster than they can walk.
						collision.gameObject.GetComponent <Rigidbody> ().velocity = GetComponent <Rigidbody> ().velocity * 1.1f;
					}
				}
			} 
		}
	}

	// Control de estamina default.
	public int ControlarStamina(int Stamina){
		// Stamina is kept in the range 1..200, so an input of 0 or less comes back as 1.
		if (Stamina > 200) {
			Stamina = 200;
		}
		if (Stamina < 1) {
			Stamina = 1;
		}
		return Stamina;
	}

	// Je añadido todas estas funciones que ahora explico, esta anterior paraliza y la suya corutina del reloj
	public void Paralizar (float tiempo){
		// Each call starts its own timer; movement comes back when the last running one ends.
		mover = false;
		aturdimientos++;
		StartCoroutine (cronoToStund (tiempo));
	}

	// Cuando el player es atontado espera el tiempo indicado y vuelve a mover XD
	IEnumerator cronoToStund (float t){
		yield return new WaitForSeconds (t);
		aturdimientos--;
		mover = aturdimientos == 0;
	}
	// Respawn, cuando salen al vacio
	public void Respawn (Vector2 toGo, int sp){
		// Activamos el componente
		gameObject.SetActive(true);
		StartCoroutine (reduccionPeriodicaStamina (1));
		// Le elimino todo su movimiento
		rb.velocity = Vector3.zero;
		// Restablece su posicion
		transform.position = toGo;
		// Ya puede mover el player restablecido
		mover = true;
		aturdimientos = 0;
		// Al hacer Respawn siempre quitaremos tambien las caracteristicas del power
		charged = false;
		// Ya puede Cargar denuevo.
		canCharge = true;
		// Se le penaliza la stamina cuando cae al vacio, no ganara power instantaneamente
		powerAcumulated -= 30;

		// Se restablece la velocidad proporcionalmente dependiendo de la esquina donde se produzca el respawn XD
		if (sp == 0) {
			// TriggerFueraZona always passes 10, which gives only a small downward push.
			rb.AddForce (new Vector2 (500, -100));
		}

		if (sp == 1) {
			rb.AddForce (new Vector2 (-500, -100));
		}

		if (sp == 2) {
			rb.AddForce (new Vector2 (500, 100));
		}

		if (sp == 3) {
			rb.AddForce (new Vector2 (-500, 100));
		}

		if (sp == 10) {
			rb.AddForce (new Vector2 (0, -100));
		}

	}
	// El tiempo para que termine la carga y el player vuelva a mover
	IEnumerator CronoToStopCharge (){
		// After 0.3 s the charge ends with a full stop, and stamina drops to 0, which Update turns
		// into 1.
		yield return new WaitForSeconds(0.3f);
		mover = aturdimientos == 0;
		charged = false;
		// La fuerza de la carga termina y el player choca con su velocidad normal XD, vale, el player se queda parado antes de seguir movimiento, 0.3 segundos tan solo, por jugabilidad
		rb.velocity = new Vector2 (0, 0);
		print ("CRONOTOSTOP FUNCIONA");
		powerAcumulated = 0;
	}
	// La reduccion periodica de StaminaPower, le resto 2 de 2 por segundo, asi es como esta pactado
	IEnumerator reduccionPeriodicaStamina(float tiemporeduc){
		while (true) {
			yield return new WaitForSeconds(tiemporeduc);
			// Full stamina does not decay, so a charged power is held until it is spent.
			if (powerAcumulated >= 200) {
				
			} else {
				powerAcumulated -= 2;
			}
		}
	}
	// El tiempo de cooldown
	IEnumerator cooldownCarga (){
		// Waits 2 s from the start of the dash, so the real recovery after the dash ends is 1.7 s.
		yield return new WaitForSeconds (2);
		print ("COOLDOWNCARGA FUNCIONA");
		canCharge = true;
	}

}
