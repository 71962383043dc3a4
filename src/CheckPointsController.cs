/*
 * Runs the player's checkpoint course: only the current checkpoint object is kept active, and
 * touching it moves on to the next one. Touching the last checkpoint ends the level as cleared
 * through the UI controller. Touching any collider tagged "Limit" ends it as game over. Each
 * result buzzes the phone when vibration is enabled.
 */
using UnityEngine;

public class CheckPointsController : MonoBehaviour
{
    public GameObject[] listaCheckPoints;
    public UIController uiController;

    private int checkPointActual;

    // Use this for initialization
    void Start()
    {
        checkPointActual = 0;
        checkCheckPoints();
    }

    private void checkCheckPoints()
    {
        for (int i = 0; i < listaCheckPoints.Length; i++)
        {
            // Hides every checkpoint first, so exactly one stays visible afterwards; the array
            // must be non-empty or the index below throws.
            listaCheckPoints[i].SetActive(false);
        }

        listaCheckPoints[checkPointActual].SetActive(true);
    }

    void OnTriggerEnter(Collider other)
    {
        // Matches by object name, so two checkpoints sharing a name would both count as the
        // current one.
        if (other.name == listaCheckPoints[checkPointActual].name)
        {
            if (checkPointActual < listaCheckPoints.Length - 1)
            {
                checkPointActual += 1;
                checkCheckPoints();

                if (GlobalVars.vib)
                    Vibration.Vibrate(100);
            }
            else
            {

                if (GlobalVars.vib)
                    Vibration.Vibrate(250);

                uiController.SetLevelClear();
            }
        }

        // Checked on its own, so one trigger contact can both advance a checkpoint and cause game
        // over.
        if (other.tag == "Limit")
        {

            if (GlobalVars.vib)
                Vibration.Vibrate(250);

            uiController.SetGameOver();
        }

    }
}
