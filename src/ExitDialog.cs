/*
 * Shows a random promotional entry each time the dialog is enabled and opens that entry's link
 * when its button is pressed.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

[System.Serializable]
public class Ads
{
    public Sprite _image;
    public string _url;
    public string BundleId;
}

public class ExitDialog : MonoBehaviour
{
    public Image _adsImage;
    public Ads[] adsArray;
    int random;
    void OnEnable()
    {
      
       // random is kept in a field so the click opens the same entry whose image is on screen.
       random = UnityEngine.Random.Range(0, adsArray.Length);
        _adsImage.sprite = adsArray[random]._image;
    }

    public void OnAdsButtonClick()
    {
        Application.OpenURL(adsArray[random]._url);
    }
}
