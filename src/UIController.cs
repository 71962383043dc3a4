/*
 * Drives the in-level interface: the level starts frozen until a tap, then a countdown runs and is
 * shown as mm:ss. Pause, game-over and level-cleared menus freeze time, and retry and exit
 * unfreeze it. On a clear, the time left is stored per level in PlayerPrefs and shown as best and
 * current results.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class UIController : MonoBehaviour
{

    public GameObject PauseMenu;
    public GameObject GameOverMenu;
    public GameObject GameClearedMenu;
    public GameObject Tap;
    public Text timeBar;

    public Text bestTime;
    public Text currentTime;

    /// <summary>
    /// Floored minutes and seconds of the remaining time as last displayed, reused when saving and
    /// showing results.
    /// </summary>
    private float minutes;
    private float seconds;

    public AudioSource BackgroundForest;

    void Awake()
    {
        // Freezes the level until onTapStart; Time.timeScale is global and carries over between
        // scenes.
        Time.timeScale = 0;
    }

    void Start()
    {
        if (PlayerPrefs.GetInt("LevelID", 0) != 2)
        {
            BackgroundForest.Play();
        }
    }

    /// <summary>
    /// Resumes time and holds the "Vertical" axis positive for 0.15 seconds, giving a short forward
    /// push.
    /// </summary>
    public void onTapStart()
    {
        Tap.SetActive(false);
        Time.timeScale = 1;
        UnityStandardAssets.CrossPlatformInput.CrossPlatformInputManager.SetAxisPositive("Vertical");
        StartCoroutine(endForwardPulse(0.15f));
    }

    IEnumerator endForwardPulse(float delay)
    {
        // WaitForSeconds counts scaled time, so it only finishes after timeScale was set back to 1
        // above.
        yield return new WaitForSeconds(delay);
        UnityStandardAssets.CrossPlatformInput.CrossPlatformInputManager.SetAxisZero("Vertical");
    }

    void FixedUpdate()
    {

        // The timeScale test keeps game over from firing again once SetGameOver has frozen time.
        if (GlobalVars.tiempoPartida <= 0.0f && Time.timeScale == 1)
        {
            SetGameOver();
        }
        else
        {
            GlobalVars.tiempoPartida -= Time.deltaTime;

            if (GlobalVars.tiempoPartida > 0.0f)
            {
                // For example, 75.4 seconds left gives minutes 1 and seconds 15, shown as "01:15".
                minutes = Mathf.Floor(GlobalVars.tiempoPartida / 60);
                seconds = Mathf.Floor(GlobalVars.tiempoPartida % 60);
                timeBar.text = string.Format("{0:00}:{1:00}", minutes, seconds);
            }
        }
    }

    public void SaveBestTime()
    {

        // Keys end with the level id, so each level keeps its own record; a "First" value of 3
        // marks that a record exists.
        if (PlayerPrefs.GetInt("First" + PlayerPrefs.GetInt("LevelID")) != 3)
        {
            PlayerPrefs.SetFloat("Minutes" + PlayerPrefs.GetInt("LevelID"), minutes);
            PlayerPrefs.SetFloat("Seconds" + PlayerPrefs.GetInt("LevelID"), seconds);
            PlayerPrefs.SetInt("First" + PlayerPrefs.GetInt("LevelID"), 3);
        }
        else
        {
            // The record is the largest time left: with equal minutes, a larger seconds value
            // replaces the stored seconds, e.g. stored 1:10 and current 1:20 gives 1:20.
            if (PlayerPrefs.GetFloat("Minutes" + PlayerPrefs.GetInt("LevelID")) == minutes)
            {

                if (PlayerPrefs.GetFloat("Seconds" + PlayerPrefs.GetInt("LevelID")) != seconds)
                {

                    if (PlayerPrefs.GetFloat("Seconds" + PlayerPrefs.GetInt("LevelID")) < seconds)
                    {
                        PlayerPrefs.SetFloat("Seconds" + PlayerPrefs.GetInt("LevelID"), seconds);
                    }

                }

            }

            // More minutes left replaces both parts, e.g. stored 0:50 and current 1:05 gives 1:05.
            if (PlayerPrefs.GetFloat("Minutes" + PlayerPrefs.GetInt("LevelID")) < minutes)
            {
                PlayerPrefs.SetFloat("Minutes" + PlayerPrefs.GetInt("LevelID"), minutes);
                PlayerPrefs.SetFloat("Seconds" + PlayerPrefs.GetInt("LevelID"), seconds);
            }

        }
    }

    public string ReadBestTime()
    {
        float bestMinutes = 0;
        float bestSeconds = 0;
        string tempMin;
        string tempSec;

        bestMinutes = PlayerPrefs.GetFloat("Minutes" + PlayerPrefs.GetInt("LevelID"));
        bestSeconds = PlayerPrefs.GetFloat("Seconds" + PlayerPrefs.GetInt("LevelID"));

        tempMin = bestMinutes.ToString();
        tempSec = Mathf.Floor(bestSeconds).ToString();

        // Pads single digits, so 2 minutes and 5 seconds read as "02:05".
        if (bestMinutes < 10)
            tempMin = "0" + bestMinutes.ToString();

        if (bestSeconds < 10)
            tempSec = "0" + Mathf.Floor(bestSeconds).ToString();

        return tempMin + ":" + tempSec;

    }

    public string ReadCurrentTime()
    {

        string tempMin;
        string tempSec;

        if (minutes < 10)
            tempMin = "0" + minutes.ToString();
        else
            tempMin = minutes.ToString();

        if (seconds < 10)
            tempSec = "0" + Mathf.FloorToInt(seconds).ToString();
        else
            tempSec = Mathf.FloorToInt(seconds).ToString();

        return tempMin + ":" + tempSec;
    }

    public void SetGameOver()
    {
        AudioListener.pause = true;
        GameOverMenu.SetActive(true);
        Time.timeScale = 0;
        timeBar.text = "00:00";
    }

    public void SetLevelClear()
    {
        AudioListener.pause = true;
        GameClearedMenu.SetActive(true);
        Time.timeScale = 0;

        // Saving comes before reading, so the best time shown already includes this run.
        SaveBestTime();
        bestTime.text = "BEST: " + ReadBestTime();
        currentTime.text = "CURRENT: " + ReadCurrentTime();

    }

    public void SetPause()
    {
        // Stop rather than Pause, so Resume restarts the music from the beginning.
        BackgroundForest.Stop();
        PauseMenu.SetActive(true);
        Time.timeScale = 0;
    }

    public void Resume()
    {
        // Level 2 plays no forest background, matching Start.
        if (PlayerPrefs.GetInt("LevelID", 0) != 2)
        {
            BackgroundForest.Play();
        }
        Time.timeScale = 1;
        PauseMenu.SetActive(false);
    }

    public void Retry()
    {
        // Time is set back to 1 before loading, since the frozen timeScale would otherwise carry
        // into the next scene.
        Time.timeScale = 1;
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }

    public void Exit()
    {
        Time.timeScale = 1;
        SceneManager.LoadScene("Inicio");
    }


}
