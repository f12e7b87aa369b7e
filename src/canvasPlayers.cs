using UnityEngine;
using UnityEngine.UI;

public class canvasPlayers : MonoBehaviour {
	public GameObject hackingTxt;
	private bool _fadeIn = false;

	void Start () {

	}
	
	// Texto que hace un lerp centrado en medio para saber a que jugador pertenece, con el nombre se le saluda previamente XDDD
	void Update () {
		// Cuando esta desapareciendo los lerps de ese caracter..
		if (_fadeIn == false) {
			// The colour is always set to black; only the alpha moves, at 6 * deltaTime per frame
			// toward the target.
			hackingTxt.GetComponent <UnityEngine.UI.Text> ().color = new Color (0, 0, 0, Mathf.LerpUnclamped (hackingTxt.GetComponent <UnityEngine.UI.Text> ().color.a, 0, Time.deltaTime * 6));
			
			// Cuando esta apareciendo los lerps de ese caracter..
		} else {
			hackingTxt.GetComponent <UnityEngine.UI.Text> ().color = new Color (0, 0, 0, Mathf.LerpUnclamped (hackingTxt.GetComponent <UnityEngine.UI.Text> ().color.a, 1, Time.deltaTime * 6)); 
		}
		// Punto de apagado
		if (hackingTxt.GetComponent <UnityEngine.UI.Text> ().color.a >= 0.9f) {
			_fadeIn = false;
		}
		// Punto de encendido
		if (hackingTxt.GetComponent <UnityEngine.UI.Text> ().color.a <= 0.1f) {
			_fadeIn = true;
		}
	}
}
