using UnityEngine;
using UnityEngine.SceneManagement;

public class ControlsController : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // Escape also catches the Android back key, so both routes return to Menu.
        if (Input.GetKeyUp(KeyCode.Escape))
        {
            SceneManager.LoadScene("Menu");
        }
    }

    public void onBack()
    {
        SceneManager.LoadScene("Menu");
    }
}
