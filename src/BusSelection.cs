/*
 * Drives a vehicle selection screen: a left/right carousel over the buses array, a lock and buy
 * panel backed by PlayerPrefs ownership flags, and an async load of the GamePlay scene. LeftFun
 * and RightFun wrap activeObjectIdx, derive the static 1-based vehcileNumber from it, then refresh
 * the lock panel and the shown specs. Update eases the main camera toward the active bus and
 * reports load progress. Ownership lives in keys "Vehicle" plus the number (1 owned, 0 not), which
 * BuyButton sets and SelectVehicle requires before loading.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class BusSelection : MonoBehaviour 
{
    public GameObject Load_Screen;
	public GameObject[] buses;
	public GameObject[] specs;
 
    public int[] prices;
    public GameObject lockImage;
    public GameObject buyButton;
    public Text totalEarning;
    public Text price;
    /// <summary>
    /// Static and 1-based (activeObjectIdx + 1), so it outlives this scene; LevelManager subtracts
    /// 1 from it to pick which player child to enable.
    /// </summary>
    public static int vehcileNumber;
    public int activeObjectIdx;
    public Vector3 cameraOffset;
    public GameObject playButton;
    public GameObject leftButton;
    public GameObject RightButton;
    AsyncOperation async;
    public Slider FillBar;
    void Update()
    {
        // Each frame moves the camera a fraction (5 × deltaTime) of the way to a point 15 units
        // back along the camera's own forward from the bus, plus cameraOffset, while the rotation
        // is copied outright.
        Camera.main.transform.position = Vector3.Lerp(Camera.main.transform.position, buses[activeObjectIdx].transform.position + -Camera.main.transform.forward * 15 + cameraOffset, Time.deltaTime * 5);
        Camera.main.transform.rotation=buses[activeObjectIdx].transform.rotation;
        if (async != null)
        {
            FillBar.value = async.progress;
            // An async scene load reports progress up to 0.9 before activation, so the bar is
            // snapped to full there.
            if (async.progress>=0.9f)
            {
                FillBar.value = 1;
            }
        }
        GetComponent<MouseOrbit>().target = buses[activeObjectIdx].transform;
    }

    void OnEnable()
    {
        // Runs on every enable, so vehicle 1 is always marked owned and the carousel number starts
        // at 1.
        vehcileNumber = 1;
        PlayerPrefs.SetInt("Vehicle1", 1);
        SetLock();
    }
    void Start()
    {
        if (PlayerPrefs.GetInt("RemoveAds") == 0)
        {
            ConsoliAds.Instance.ShowInterstitial(5);
        }

        AdmobBigBannerAd.Instance.hideBigBanner();
    }
    void SetLock()
    {
        // A key that was never set reads 0 and takes the locked branch; any other stored value
        // matches neither branch and leaves the panel as it was, though the coin text is still
        // refreshed.
        if(PlayerPrefs.GetInt("Vehicle"+vehcileNumber) == 1)
        {
            lockImage.SetActive(false);
            buyButton.SetActive(false);
            price.text ="Owned";
            playButton.GetComponent<Button>().interactable = true;
        }
        else if(PlayerPrefs.GetInt("Vehicle" + vehcileNumber) == 0)
        {
            // prices is 0-based: vehicle 2 shows prices[1].
            price.text = ""+prices[vehcileNumber - 1];
            lockImage.SetActive(true);
            buyButton.SetActive(true);
            playButton.GetComponent<Button>().interactable = false;
        }
        totalEarning.text = "" + Preferences.Instance.Coins;
    }
    
    void SetSpecsAndGun()
    {
       // Loops to buses.Length, so specs must hold at least as many entries as buses.
       for(int i=0;i<buses.Length;i++)
        {
            specs[i].SetActive(false);

        }
        specs[vehcileNumber-1].SetActive(true);
        
    }
    public void BackButton()
    {
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex - 1);

    }
    public void BuyButton()
    {
        // Buys only when coins cover the price and the vehicle is still unowned; with 500 coins
        // and a price of 300, 200 remain and the key becomes 1.
        if (Preferences.Instance.Coins >= prices[vehcileNumber - 1] && PlayerPrefs.GetInt("Vehicle" + vehcileNumber) == 0)
        {
            buyButton.SetActive(false);
            Preferences.Instance.Coins -=prices[vehcileNumber - 1];
            PlayerPrefs.SetInt("Vehicle" + vehcileNumber, 1);
            SetLock();
        }
        else
        {
            Debug.Log("yOU DON HAVE ENOUGH  CASH");
        }
    }
    public void SelectVehicle()
    {

        if(PlayerPrefs.GetInt("Vehicle" + vehcileNumber) == 1)
        {

            Load_Screen.SetActive(true);
            if (PlayerPrefs.GetInt("RemoveAds") == 0)
            {
               
                AdmobBigBannerAd.Instance.showBigBanner(BigBannerPosition.Right);
                ConsoliAds.Instance.ShowInterstitial(6);
            }
            // The coroutine stores the AsyncOperation in async, which Update then reads to fill
            // the bar.
            StartCoroutine(LevelStart());
        }
        else
        {
            Debug.Log("Please Buy the Horse first");
        }
    }
    public void LeftFun()
    {
        activeObjectIdx--;

            // Wraps from the first entry to the last; with 3 buses, index 0 steps to 2.
            if (activeObjectIdx == -1)
            {
                activeObjectIdx = buses.Length - 1;
            }

        vehcileNumber = activeObjectIdx+1;
        SetLock();
        SetSpecsAndGun();
    }

    public void InApp(int id)
    {
        Purchaser.Instance.BuyInapp(id);
    }
    public void RightFun()
    {
        activeObjectIdx += 1;

        // Wraps from the last entry back to the first; with 3 buses, index 2 steps to 0.
        if (activeObjectIdx == buses.Length)
        {
            activeObjectIdx = 0;
        }
        vehcileNumber = activeObjectIdx+1;
        SetLock();
        SetSpecsAndGun();

    }

    IEnumerator LevelStart()
    {
        async = Application.LoadLevelAsync("GamePlay");
        yield return async;
    }
}
