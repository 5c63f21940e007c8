/*
 * Runs one gameplay level. Awake picks the level number and horse skin, and Start spawns the
 * player, activates the level's data and starts an optional one-second countdown. OnLevelCheck
 * ends the level when Objectives reaches zero or GameStatus becomes "Loose", through
 * OnLevelStatus, which waits two seconds, shows the failed, complete or final dialog, pays coins
 * on success and freezes time. A rewarded video revives a failed level with extra time. Scene
 * changes go through AdWait, which shows an interstitial and waits seven seconds before loading.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using BravoBex;
using UnityEngine.UI;
using UnityEngine.Purchasing;

public class LevelManager :SingletonPattern <LevelManager>
{
    public delegate void Revive();
    /// <summary>
    /// Static event raised at the end of a revive; it is null with no subscribers, hence the check
    /// before raising it.
    /// </summary>
    public static event Revive OnRevive;
    public GameObject horseBody;
    public Material[] horseMaterials;
    public GameObject tutorial;
    public Text coinsText;
	public AudioClip flyingSound;
	public AudioClip groundMoveSound;
    public bool usingBusSelection;
    [Header("Main Player", order = 1)]
    public GameObject PlayerMain;
    public RenderTexture rt;
    [Header("Game Dialogues")]
    public Game_Dialogues Game_Elements;
    [Header("SFX Objects")]
    public SFX_Objects SFX_Elements;
    [Header("Game Levels")]
    public Level_Data[] Levels;
    [HideInInspector]
    public int Current;
    bool isTimerEnabled;
    GameObject player;
    public float LevelTime;
    public int Objectives;
    bool isGameEnd;
    AudioSource[] allAudioSource;
    [Header("Debug Values"), Range(1, 10)]
    public int StartLevel = 1;
    void OnEnable()
    {
        // Subscribed only while enabled, so the revive handler runs only for the live manager.
        ConsoliAds.onRewardedVideoAdShownEvent += onRewardedVideoAdShown;
    }
    void OnDisable()
    {
        ConsoliAds.onRewardedVideoAdShownEvent -= onRewardedVideoAdShown;
    }

    /// <summary>
    /// Revive grants 120 extra seconds, clears the Loose status and the end guard, restarts a timed
    /// level's countdown and raises OnRevive.
    /// </summary>
    void onRewardedVideoAdShown()
    {
        LevelTime += 120;
        Time.timeScale = 1f;
        Game_Elements.LevelFailed.SetActive(false);
        GameManager.Instance.GameStatus = string.Empty;
        isGameEnd = false;
        // The countdown must be restarted because OnLevelStatus cancelled every invoke when the
        // level failed.
        if (isTimerEnabled)
            InvokeRepeating("GameTimer", 0, 1);
        // With the status cleared and Objectives still above zero, this check starts no end
        // sequence.
        OnLevelCheck();
        if (OnRevive != null)
            OnRevive();
        Debug.Log("Sample: onRewardedVideoAdShown called");
    }
    public void showRewardedVideo()
    {
        ConsoliAds.Instance.ShowRewardedVideo(3);
    }

	void Awake()
	{
        // Only a level chosen in this session overrides StartLevel.
        if (GameManager.Instance.SessionStatus != 1)
            GameManager.Instance.CurrentLevel = StartLevel;
        Current = GameManager.Instance.CurrentLevel;
        // Checked in order Vehicle1, Vehicle2, Vehicle3, and the first owned one picks the
        // material. materials hands out a copy, so the copy is changed and set back.
        Material[] mats = horseBody.GetComponent<SkinnedMeshRenderer>().materials;
        if(PlayerPrefs.GetInt("Vehicle1") == 1)
        {
            mats[0] = horseMaterials[0];
        }
        else if (PlayerPrefs.GetInt("Vehicle2") == 1)
        {
            mats[0] = horseMaterials[1];
        }
        else if (PlayerPrefs.GetInt("Vehicle3") == 1)
        {
            mats[0] = horseMaterials[2];
        }
        horseBody.GetComponent<SkinnedMeshRenderer>().materials = mats;
	}
    void Start()
    {
        GameManager.Instance.GameStatus =null;
        rt.DiscardContents();
        if(Levels[Current-1].isTimeBased)
        {
            isTimerEnabled = true;
            Game_Elements.Timer.SetActive(true);
        }
        else
        {
            isTimerEnabled = false;
            Game_Elements.Timer.SetActive(false);
        }
        // ShowInstruction, called right after, sets timeScale back to 0, so the level starts
        // paused behind the instruction panel until HideInstruction.
        Time.timeScale = 1f;
        ShowInstruction();
        SpawnPlayer();
        ActivateLevel();
        if(isTimerEnabled)
        {
            // Invoke repeats run on scaled time, so the countdown halts while the game is paused.
            InvokeRepeating("GameTimer", 0, 1);
        }
        if(GameManager.Instance.CurrentLevel == 1)
        {
            // The tutorial appears only on level 1 while TutorialDone is unset.
            if(PlayerPrefs.GetInt("TutorialDone",0) == 0)
            {
                tutorial.SetActive(true);
            }
        }

        AdmobBigBannerAd.Instance.hideBigBanner();
    }
    void Update()
    {
        if(Application.platform == RuntimePlatform.Android)
        {
            if(Input.GetKey(KeyCode.Escape))
            {
            }
        }
    }
    void SpawnPlayer()
    {
        if(usingBusSelection)
        {
            // Enables the PlayerMain child that matches the chosen vehicle; vehicle 2 enables
            // child 1.
            PlayerMain.transform.GetChild(BusSelection.vehcileNumber-1).gameObject.SetActive(true);
            PlayerMain.transform.position = Levels[Current - 1].SpawnPoint.position;
            PlayerMain.transform.rotation = Levels[Current - 1].SpawnPoint.rotation;

        }
        else
        {
            PlayerMain.transform.position = Levels[Current - 1].SpawnPoint.position;
            PlayerMain.transform.rotation = Levels[Current - 1].SpawnPoint.rotation;
        }
    }

    void ActivateLevel()
    {
        Levels[Current - 1].LevelObject.SetActive(true);
        // Objectives and LevelTime are copied, so the level data itself is not changed by the
        // countdowns.
        Objectives = Levels[Current - 1].Objective;
        LevelTime = Levels[Current - 1].LevelTime;
    }
    public void ShowInstruction()
    {
        AudioListener.pause = true;
        Game_Elements.InstructionText.text = Levels[Current - 1].Instruction;
        Game_Elements.Instruction_Panel.SetActive(true);


        Time.timeScale = 0;
    }
    public void ShowInstruction(string description)
    {
        AudioListener.pause = true;
        Game_Elements.InstructionText.text = description;
        Game_Elements.Instruction_Panel.SetActive(true);
        Time.timeScale = 0;
    }
    public void HideInstruction()
    {
        AudioListener.pause = false;
        Time.timeScale = 1;
        Game_Elements.Instruction_Panel.SetActive(false);
    }
    void GameTimer()
    {
        // Counts down only while the level is undecided; at 1 it drops to 0, and the same call
        // marks the level "Loose", which stops any further decrement.
        if(LevelTime >= 0)
        {

            if (GameManager.Instance.GameStatus != "Loose" && Objectives > 0)
            {
                LevelTime--;
            }
        }
       
        // Casting to int truncates; 125 seconds shows as 02:05.
        int minutes = ((int)LevelTime / 60);
        int seconds = ((int)LevelTime % 60);

        Game_Elements.Timer_txt.text = string.Format("{0:00}:{1:00}", minutes, seconds);

        // From 15 down to 1 second the text turns red and the countdown sound plays.
        if (LevelTime <=15 && LevelTime>0)
        {
            Game_Elements.Timer_txt.color = Color.red;
            SFX_Elements.CoundDownSFX.SetActive(true);
        }
        else if(LevelTime == 0 && GameManager.Instance.GameStatus != "Loose" && Objectives > 0)
        {
            GameManager.Instance.GameStatus = "Loose";
            SFX_Elements.CoundDownSFX.SetActive(false);
            OnLevelCheck();
        }
    }
    
    public void OnLevelCheck()
    {
        // isGameEnd stops repeated calls, such as further enemy deaths or timer ticks, from
        // starting a second end sequence.
        if(isGameEnd)
        {
            return;
        }
        // Objectives at zero or below takes the completion sound branch whatever GameStatus says;
        // OnLevelStatus then picks the dialog from GameStatus alone.
        if (Objectives <= 0)
        {
          
            SFX_Elements.Background_SFX.SetActive(false);
            // StopAllSounds disables every AudioSource and then re-enables FXAudioSource, so the
            // one-shot below can still play.
            StopAllSounds();
            SFX_Elements.FXAudioSource.PlayOneShot(SFX_Elements.LevelCompleteSFX);
            StartCoroutine(OnLevelStatus());
        }
        else
        {
            if(GameManager.Instance.GameStatus == "Loose")
            {
                SFX_Elements.Background_SFX.SetActive(false);
                StopAllSounds();
                SFX_Elements.FXAudioSource.PlayOneShot(SFX_Elements.LevelFailedSFX);
                StartCoroutine(OnLevelStatus());
             
            }
        }
    }
    IEnumerator OnLevelStatus()
    {
        // The flag is set before the wait, so calls made during the two seconds return early.
        isGameEnd = true;
        yield return new WaitForSeconds(2f);
        // CancelInvoke with no arguments stops the GameTimer repeat and any other invoke on this
        // component.
        CancelInvoke();
        SFX_Elements.CoundDownSFX.SetActive(false);
        if (GameManager.Instance.GameStatus == "Loose")
        {
           
            Game_Elements.LevelFailed.SetActive(true);
            if(PlayerPrefs.GetInt("RemoveAds") == 0)
            {
                  AdmobBigBannerAd.Instance.showBigBanner(BigBannerPosition.Right);
                  ConsoliAds.Instance.ShowInterstitial(3);
            }
        }
        else
        {
            UpdateLevel();
            // Current equal to Levels.Length means the last level, which shows the final dialog in
            // place of the normal one.
            if (Current == Levels.Length)
            {
                Game_Elements.FinalComplete.SetActive(true);
            }
            else
            {
                Game_Elements.LevelComplete.SetActive(true);
            }
            if (PlayerPrefs.GetInt("RemoveAds") == 0)
            {
              AdmobBigBannerAd.Instance.showBigBanner(BigBannerPosition.Right);
              ConsoliAds.Instance.ShowInterstitial(4);
            }
            // coinsText shows only this level's reward, not the new total.
            Preferences.Instance.Coins+=Levels[Current-1].rewardedCoins;
            coinsText.text = Levels[Current-1].rewardedCoins.ToString();
        }
         // Time is frozen after both outcomes; RetryLevel, NextLevel, MainMenu and the revive
         // handler set it back to 1.
         Time.timeScale = 0f;
    }

    void UpdateLevel()
    {
        // Unlocks the next level only when the highest unlocked level was just played and it is
        // not the last one; replaying level 2 with Level at 4 changes nothing.
        if (Current == Preferences.Instance.Level && Current < Levels.Length)
        {
            Preferences.Instance.Level++;
        }
    }
    void ShowAds(int sequence)
    {
        if (Preferences.Instance.RemoveAds == 0)
        {
        }
    }
    public void PauseGame()
    {
        if (PlayerPrefs.GetInt("RemoveAds") == 0)
                {
                    AdmobBigBannerAd.Instance.showBigBanner(BigBannerPosition.Right);
                    ConsoliAds.Instance.ShowInterstitial(2);
                }
        Time.timeScale = 0f;
        AudioListener.pause = true;
    }
    public void ResumeGame()
    {
        AdmobBigBannerAd.Instance.hideBigBanner();
        Time.timeScale = 1f;
        AudioListener.pause = false;
    }
    public void RetryLevel()
    {
        Time.timeScale = 1;
        Game_Elements.LoadingScreen.SetActive(true);
        Time.timeScale = 1;
        // Reloads the active scene once the ad wait ends.
        StartCoroutine(AdWait(Application.loadedLevel));
    }
    public void level_Failed()
    {
        GameManager.Instance.GameStatus = "Loose";
        LevelManager.Instance.OnLevelCheck();
    }
    public void level_Complete()
    {
        LevelManager.Instance.Objectives = 0;
        LevelManager.Instance.OnLevelCheck();
    }
    public void NextLevel()
    {
        // On the last level the call does nothing.
        if(Current != Levels.Length)
        {
            GameManager.Instance.CurrentLevel++;
            // SessionStatus 1 keeps Awake from resetting CurrentLevel to StartLevel after the
            // reload.
            GameManager.Instance.SessionStatus = 1;
            Game_Elements.LoadingScreen.SetActive(true);
            Time.timeScale = 1;
            StartCoroutine(AdWait(Application.loadedLevel));
        }
        
    }
    public void MainMenu()
    {
        Game_Elements.LoadingScreen.SetActive(true);
        Time.timeScale = 1;

        // Loads build index 2 after the ad wait.
        StartCoroutine(AdWait(2));
    }
    void StopAllSounds()
    {
        allAudioSource = FindObjectsOfType<AudioSource>();
        for (int i = 0; i < allAudioSource.Length; i++)
        {
            allAudioSource[i].enabled = false;
        }
        // The loop above also disabled FXAudioSource, so it is turned back on here.
        SFX_Elements.FXAudioSource.enabled = true;
    }
    public void OnShowLeaderBoard()
    {
        Social.ShowLeaderboardUI();
    }
    public void OnAddScoreToLeaderBorad()
    {

        // Reports the score only with a network connection and a signed-in local user; a failure
        // is only logged.
        if (Application.internetReachability != NetworkReachability.NotReachable)
        {
            if (Social.localUser.authenticated)
            {
                Social.ReportScore(Preferences.Instance.Score, GameManager.Instance.leaderBoardID, (bool success) =>
                {
                    if (success)
                    {

                    }
                    else
                    {
                        Debug.Log("Update Score Fail");
                    }
                });
            }
        }
    }

    public void StopGamePlay()
    {
        // Hides the gameplay canvases and cameras and shows the cinematics object; StartGamePlay
        // reverses each step.
        for (int i = 0; i < Game_Elements.UIs.Length; i++)
        {
            Game_Elements.UIs[i].enabled = false;
        }
        for (int i = 0; i < Game_Elements.cameras.Length; i++)
        {
            Game_Elements.cameras[i].SetActive(false);
        }
        Game_Elements.cinematics.SetActive(true);
    }
    public void StartGamePlay()
    {
        for (int i = 0; i < Game_Elements.UIs.Length; i++)
        {
            Game_Elements.UIs[i].enabled = true;
        }
        for (int i = 0; i < Game_Elements.cameras.Length; i++)
        {
            Game_Elements.cameras[i].SetActive(true);
        }
        Game_Elements.cinematics.SetActive(false);
    }
    IEnumerator AdWait(int no)
    {
        // Time is unfrozen first because WaitForSeconds uses scaled time and would never finish at
        // timeScale 0.
        Time.timeScale = 1;
        if(PlayerPrefs.GetInt("RemoveAds") == 0)
        {
             ConsoliAds.Instance.ShowInterstitial(7);
        }
        yield return new WaitForSeconds(7);
        Application.LoadLevel(no);
    }
}

[System.Serializable]
public class Level_Data
{
    /// <summary>
    /// Levels[0] describes level 1; Objective is copied into Objectives, which must reach zero to
    /// complete, and LevelTime counts down only when isTimeBased is set.
    /// </summary>
    public bool isTimeBased;
    public Transform SpawnPoint;
    public GameObject LevelObject;
    public int Objective;
    public float LevelTime;
    public string Instruction;
    public int rewardedCoins;
}

[System.Serializable]
public class Game_Dialogues
{
    public GameObject LevelFailed;
    public GameObject LevelComplete;
    public GameObject FinalComplete;
    public GameObject LoadingScreen;
    public GameObject Instruction_Panel;
    public GameObject Timer;
    public GameObject cinematics;
    public Text InstructionText;
    public Text Timer_txt;
    public Button fireButton;
    public Canvas[] UIs;
    public GameObject[] cameras;
}

[System.Serializable]
public class SFX_Objects
{
    public GameObject Background_SFX;
    public GameObject CoundDownSFX;
    public AudioSource FXAudioSource;
    public AudioClip LevelCompleteSFX;
    public AudioClip LevelFailedSFX;
}
