/*
 * Loads scenes by name from UI buttons: Menu, Bikes, Settings and Controls. In any scene using
 * this controller, Escape returns to Inicio.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class MenuController : MonoBehaviour {

	void Update(){
		if (Input.GetKeyUp(KeyCode.Escape)) {
			SceneManager.LoadScene ("Inicio");
		}
	}

	public void onStart(){
		SceneManager.LoadScene ("Menu");
	}

	public void onNewGame(){
		SceneManager.LoadScene ("Bikes");
	}

	public void onSettings(){
		SceneManager.LoadScene ("Settings");
	}

	public void onControls(){
		SceneManager.LoadScene ("Controls");
	}
}
