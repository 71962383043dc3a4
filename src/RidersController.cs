/*
 * Rider selection screen. goIzq and goDer cycle riderActual through 1 to 3, and loadRider shows
 * that rider's sprite and lock overlay. goGo stores the choice in GlobalVars.riderElegido and
 * loads Level only if the rider is unlocked. goRider opens the unlock dialog for a locked rider.
 * doYes then shows a rewarded video, or, when none is loaded, calls ForcePub and unlocks at once.
 * The ad callbacks record the reward and act on close, so closing without a reward only hides the
 * dialog.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class RidersController : MonoBehaviour, AdMobVideoRewardScript.IAdMobVideoRewardListener {

	public Sprite rider1;
	public Sprite rider2;
	public Sprite rider3;
	public Sprite blockTuk;

	public Image riderImage;

	public GameObject unlockEmer;
	public GameObject ventana1;
	public GameObject locked;

	/// <summary>
	/// True means locked. Rider 1 is never locked.
	/// </summary>
	private bool rider1block;
	private bool rider2block;
	private bool rider3block;

	private int riderActual;

	private bool rewarded;

	void Start(){
		rider1block = false;
		// A missing key defaults to 1, so riders 2 and 3 start locked until doUnlock writes 0.
		if (PlayerPrefs.GetInt ("rider2block", 1) == 1)
			rider2block = true;
		else
			rider2block = false;

		if (PlayerPrefs.GetInt ("rider3block", 1) == 1)
			rider3block = true;
		else
			rider3block = false;
		riderActual = 1;
		loadRider ();
		unlockEmer.SetActive (false);
		ventana1.SetActive (false);
		// Registers as listener only when none is set, so an existing listener is kept.
		if (GameObject.Find ("AdMobVideoReward").GetComponent<AdMobVideoRewardScript> ().Listener == null) {
			GameObject.Find ("AdMobVideoReward").GetComponent<AdMobVideoRewardScript> ().Listener = this;
		}
	}

	void loadRider(){
		switch (riderActual) {
		case 1: 
			riderImage.sprite = rider1;
			locked.SetActive (false);
			break;
		case 2: 
			riderImage.sprite = rider2;
			if (rider2block)
				locked.SetActive (true);
			else
				locked.SetActive (false);
			break;
		case 3: 
			riderImage.sprite = rider3;
			if (rider3block)
				locked.SetActive (true);
			else
				locked.SetActive (false);
			break;
		}
	}

	void Update(){
		if (Input.GetKeyUp(KeyCode.Escape)) {
			SceneManager.LoadScene ("Menu");
		}
	}

	public void goBack(){
		SceneManager.LoadScene ("Menu");
	}

	public void goGo(){
		switch (riderActual) {
		case 1: GlobalVars.riderElegido = 1; 
			SceneManager.LoadScene ("Level");
			break;
		case 2: if (!rider2block) {
				GlobalVars.riderElegido = 2;
				SceneManager.LoadScene ("Level");
			}
			break;
		case 3: if (!rider3block) {
				GlobalVars.riderElegido = 3;
				SceneManager.LoadScene ("Level");
			}
			break;
		}
	}

	/// <summary>
	/// Wraps around: from 1 goIzq moves to 3, and from 3 goDer moves to 1.
	/// </summary>
	public void goIzq(){
		if (riderActual > 1)
			riderActual--;
		else
			riderActual = 3;
		loadRider ();
	}

	public void goDer(){
		if (riderActual < 3)
			riderActual++;
		else
			riderActual = 1;
		loadRider ();
	}

	public void goRider(){
		switch (riderActual) {
		case 1: 
			break;
		case 2: if (rider2block) {
				unlockEmer.SetActive (true);
				ventana1.SetActive (true);
			}
			break;
		case 3: if (rider3block) {
				unlockEmer.SetActive (true);
				ventana1.SetActive (true);
			}
			break;
		}
	}

	public void OnAdReceiveReward () {
		rewarded = true;
	}

	public void OnAdCloseReward () {
		doRewarded ();
	}

	/// <summary>
	/// Reward and close arrive as separate callbacks. The flag carries the reward to the close and
	/// is cleared so one reward unlocks once.
	/// </summary>
	void doRewarded(){
		if (rewarded) {
			rewarded = false;
			doUnlock ();
		} else {
			unlockEmer.SetActive (false);
			ventana1.SetActive (false);
		}
	}

	/// <summary>
	/// Rider 1 has no case, so for it only the dialog closes and the view refreshes.
	/// </summary>
	void doUnlock(){
		switch (riderActual) {
		case 2:
			rider2block = false;
			PlayerPrefs.SetInt ("rider2block", 0);
			break;
		case 3:
			rider3block = false;
			PlayerPrefs.SetInt ("rider3block", 0);
			break;
		}
		// Saves now so the unlock survives a restart.
		PlayerPrefs.Save ();
		unlockEmer.SetActive (false);
		ventana1.SetActive (false);
		loadRider ();
	}

	public void doYes(){
		if (GameObject.Find ("AdMobVideoReward").GetComponent<AdMobVideoRewardScript> ().isVideoLoaded()) {
			GameObject.Find ("AdMobVideoReward").GetComponent<AdMobVideoRewardScript> ().ShowAd ();
		} else {
			UnityManager.GetActiveUnityManager.ForcePub ();
			doUnlock ();
		}
	}

	public void doNo(){
		unlockEmer.SetActive (false);
		ventana1.SetActive (false);
	}

	public void onErrorReward(	string err ){

	}
}
