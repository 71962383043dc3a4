/*
 * Prepares each round by setting a 120-second clock and applying the saved sound setting.
 */
using UnityEngine;

public class GameController : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {
        // Counted down in seconds by UIController.FixedUpdate.
        GlobalVars.tiempoPartida = 120;

        if (GlobalVars.sound)
            AudioListener.pause = false;
        else
            AudioListener.pause = true;

    }
}
