/*
 * Picks a level. Each level button hides the mode panel, shows the loading panel, stores 0, 1 or 2
 * under the LevelID preference and starts an async load of Game1, Game2 or Game3. Escape or goBack
 * returns to Bikes at once.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class ModeController : MonoBehaviour {

	public GameObject loading;
	public GameObject mode;

	void Start(){
		mode.SetActive (true);
		loading.SetActive (false);
	}

	void Update(){
		if (Input.GetKeyUp(KeyCode.Escape)) {
			SceneManager.LoadScene ("Bikes");
		}
	}

	public void goBack(){
		SceneManager.LoadScene ("Bikes");
	}
		
	public void doMountain(){
		mode.SetActive (false);
		loading.SetActive (true);
		PlayerPrefs.SetInt ("LevelID", 0);
		SceneManager.LoadSceneAsync ("Game1");
	}

	public void doSnow(){
		mode.SetActive (false);
		loading.SetActive (true);
		PlayerPrefs.SetInt ("LevelID", 1);
		SceneManager.LoadSceneAsync ("Game2");
	}

	public void doDessert(){
		mode.SetActive (false);
		loading.SetActive (true);
		PlayerPrefs.SetInt ("LevelID", 2);
		SceneManager.LoadSceneAsync ("Game3");
	}
}
