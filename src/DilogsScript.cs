/*
 * Dialog button handlers that show the loading screen, then reload the current scene or load scene
 * index 1.
 */
using BravoBex;
using UnityEngine;
using UnityEngine.UI;


//Assets/Scripts/Dialogs/DilogsScript.cs
//using pop up for build game pop up in Unity

public class DilogsScript : MonoBehaviour
{ 
    public GameObject LoadingScreen;
	public void RetryLevel()
	{
		// Time.timeScale survives scene loads, so normal speed is restored before reloading.
		Time.timeScale = 1;
		LoadingScreen.SetActive(true);
		Application.LoadLevel(Application.loadedLevel);
	}

	public void NextLevel()
	{
	    if (LevelManager.Instance.Current != LevelManager.Instance.Levels.Length)
	    {
	        LoadingScreen.SetActive(true);
	        // The same scene is reloaded, and the next level comes from the incremented
	        // CurrentLevel; nothing happens when Current equals Levels.Length.
	        GameManager.Instance.CurrentLevel++;
	        GameManager.Instance.SessionStatus = 1;
	        Application.LoadLevel(Application.loadedLevel);
	    }
	}

	public void MainMenu()
	{
        LoadingScreen.SetActive(true);
        Application.LoadLevel(1);
	}
}
