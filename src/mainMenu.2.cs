using UnityEngine;

public class mainMenu : MonoBehaviour {

	void Start () {

	}
	
	void Update () {
		// El salto de este menu a los levels
		if (Input.GetKeyDown ("joystick button 0")) {					
			// The int Range gives scene 1, 2 or 3, never 0.
			Application.LoadLevel (Random.Range (1, 4));		
		} 
	}
}
