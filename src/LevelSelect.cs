/*
 * Drives the level select screen. Start disables buttons beyond the unlocked level when Locked is
 * set, and PlayLevel records the chosen level in GameManager and loads scene 3. Update sends
 * Android's back key to scene 1 and fills the progress bar while an async load runs.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class LevelSelect : MonoBehaviour {
    public GameObject Load_Screen;
    AsyncOperation async;
    public Slider FillBar;
    #region Level Buttons
    [Header("Level Buttons")]
    public List<Button> LevelButtons = new List<Button>();
    #endregion
    #region Level Status

    public bool Locked;

    #endregion

    /// <summary>
    /// Start this instance. 
    /// </summary>
    void Start()
    {
        FillBar.value = 0f;
        LevelStatus();

        if (PlayerPrefs.GetInt("RemoveAds") == 0)
        {
            ConsoliAds.Instance.ShowInterstitial(1);
        }

        AdmobBigBannerAd.Instance.hideBigBanner();

    }
    void Update()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            if (Input.GetKey(KeyCode.Escape))
            {
                Application.LoadLevel(1);
            }
        }
        if (async != null)
        {
            FillBar.value = async.progress;
            if (async.progress >= 0.9f)
            {
                FillBar.value = 1f;
            }
        }
    }

    /// <summary>
    /// Levels the status.
    /// </summary>
    void LevelStatus()
    {
        for (int i = 0; i < LevelButtons.Count; i++)
        {
            // Preferences.Instance.Level is 1-based and i is 0-based, so with Level 3 buttons 0 to
            // 2 stay usable and buttons from index 3 on are disabled.
            if (i >= Preferences.Instance.Level )
            {
                if (Locked)
                {
                    LevelButtons[i].interactable = false;
                }
            }
           
        }
    }

    #region Play Level
    /// <summary>
    /// Plays the level.
    /// </summary>
    /// <param name="level">Level.</param>
    public void PlayLevel(int level)
    {
       
        GameManager.Instance.CurrentLevel = level;
        // SessionStatus 1 tells LevelManager to use this level instead of its StartLevel.
        GameManager.Instance.SessionStatus = 1;
        SceneManager.LoadScene(3);
    }

    /// <summary>
    /// Leads after seven seconds to LevelStart, which loads the selection scene asynchronously and
    /// stores the operation for Update's progress bar.
    /// </summary>
    IEnumerator AdWait()
    {
        yield return new WaitForSeconds(7f);
        StartCoroutine(LevelStart());
    }

    public void InApp(int id)
    {
        Purchaser.Instance.BuyInapp(id);
    }

    IEnumerator LevelStart()
    {
        async = Application.LoadLevelAsync("BusSelection");
        yield return async;
    }
    #endregion
    public void BackBtn()
    {
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex-1);
    }

    public void GameQuit()
    {
        Application.Quit();
    }
}
