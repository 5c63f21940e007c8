/*
 * Shows a consent dialog on first launch and starts the ad services with or without consent
 * depending on the answer. IsFirsttime is written only by Yes, so after No the dialog appears
 * again on the next launch. Once the flag is set, Start skips the dialog and initializes ads with
 * consent.
 */
using UnityEngine;

public class ConsentScript : MonoBehaviour 
{
	public string PrivacyPolicyLink ;
	public string TermConditionsLink ;
	private GameObject dilog;
	private string TempPrivacyPolicyLink = "https://www.studio.example/privacy-policy.html";
	
	
	public void Start () 
	{
		if(PlayerPrefs.GetInt("IsFirsttime" , 0) == 0)
		{
			// dilog is assigned only on this first-launch path, and Yes and No both rely on it.
			dilog=transform.GetChild(0).gameObject;

			if(PrivacyPolicyLink == string.Empty)
			{
				PrivacyPolicyLink = TempPrivacyPolicyLink;
			}

			dilog.SetActive(true);
		}
		else
		{
			ConsoliAds.Instance.initialize(true);
			AdmobBigBannerAd.Instance.m_consent = true;
		}
	}
	
	public void openPrivacyPolicy()
	{
		Application.OpenURL(PrivacyPolicyLink == string.Empty ? TempPrivacyPolicyLink : PrivacyPolicyLink);
	}

	
	public void openTermPolicy()
	{
		Application.OpenURL(TermConditionsLink);
	}
	
	public void Yes()
	{
		
		PlayerPrefs.SetInt("IsFirsttime",1);
		
		ConsoliAds.Instance.initialize(true);
		AdmobBigBannerAd.Instance.m_consent = true;
		dilog.SetActive(false);
		
		//enable personlized 
	}
	
	public void No()
	{
		ConsoliAds.Instance.initialize(false);
		AdmobBigBannerAd.Instance.m_consent = false;
		dilog.SetActive(false);
		//disable personalized
	}
	
}
