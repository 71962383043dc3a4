/*
 * Loads the saved sound and vibration settings into GlobalVars when the start scene wakes, then
 * leaves for the menu on request.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class InicioController : MonoBehaviour
{

    void Awake()
    {
        // A missing key defaults to 1, so both settings start out enabled, and any stored value
        // other than 1 turns them off.
        if (PlayerPrefs.GetInt("sound", 1) == 1)
        {
            GlobalVars.sound = true;
        }
        else
        {
            GlobalVars.sound = false;
        }

        if (PlayerPrefs.GetInt("vib", 1) == 1)
        {
            GlobalVars.vib = true;
        }
        else
        {
            GlobalVars.vib = false;
        }
    }

    public void onStart()
    {
        SceneManager.LoadScene("Menu");
    }
}
