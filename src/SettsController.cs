/*
 * Edits copies of GlobalVars.sound and vib. Start shows their icons and copies them, and onSound
 * and onVib flip the copies and swap the sprites. onSave writes the copies back to GlobalVars and
 * to PlayerPrefs as 1 or 0, then returns to Menu. Escape leaves without saving, so the toggles are
 * discarded.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class SettsController : MonoBehaviour {

	public Image sound;
	public Image vib;

	public Sprite soundON;
	public Sprite soundOFF;

	public Sprite vibON;
	public Sprite vibOFF;

	/// <summary>
	/// Pending values. GlobalVars changes only in onSave.
	/// </summary>
	private bool soundTemp;
	private bool vibTemp;

	void Start(){
		if (GlobalVars.sound)
			sound.sprite = soundON;
		else
			sound.sprite = soundOFF;
		
		if (GlobalVars.vib)
			vib.sprite = vibON;
		else
			vib.sprite = vibOFF;

		soundTemp = GlobalVars.sound;
		vibTemp = GlobalVars.vib;
	}

	void Update(){
		if (Input.GetKeyUp(KeyCode.Escape)) {
			SceneManager.LoadScene ("Menu");
		}
	}

	public void onSave(){
		if (soundTemp){
			GlobalVars.sound = true;
			PlayerPrefs.SetInt ("sound", 1);
		}else{
			GlobalVars.sound = false;
			PlayerPrefs.SetInt ("sound", 0);
		}

		if (vibTemp){
			GlobalVars.vib = true;
			PlayerPrefs.SetInt ("vib", 1);
		}else{
			GlobalVars.vib = false;
			PlayerPrefs.SetInt ("vib", 0);
		}
		PlayerPrefs.Save ();

		SceneManager.LoadScene ("Menu");
	}

	public void onSound(){
		if (soundTemp) {
			soundTemp = false;
			sound.sprite = soundOFF;
		}else{
			soundTemp = true;
			sound.sprite = soundON;
		}
	}

	public void onVib(){
		if (vibTemp) {
			vibTemp = false;
			vib.sprite = vibOFF;
		}else{
			vibTemp = true;
			vib.sprite = vibON;
		}
	}
}
