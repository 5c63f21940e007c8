// Stand-ins for outside code and services the scripts call: cross-platform input (standard assets), the minimap and
// vehicle-physics assets, the ad networks and the store. Each service call logs one line; the store never charges.
using System;
using UnityEngine;
using UnityEngine.Purchasing;

namespace UnityStandardAssets.CrossPlatformInput
{
    public static class CrossPlatformInputManager
    {
        public static float GetAxis(string name) => Input.GetAxis(name);
        public static bool GetButton(string name) => Input.GetButton(name);
        public static bool GetButtonDown(string name) => Input.GetButtonDown(name);
    }
}

public class bl_MiniMap : MonoBehaviour
{
    public GameObject m_Target;
}

public class bl_MiniMapItem : MonoBehaviour
{
    /// <summary>Removes this item's icon from the minimap.</summary>
    public void DestroyItem(bool inmediate) => Destroy(this);
}

public class RCC_CarControllerV3 : MonoBehaviour
{
}

public class RCC_AICarController : MonoBehaviour
{
}

public enum BigBannerPosition { Top, Bottom, Left, Right }

public class ConsoliAds
{
    public static ConsoliAds Instance { get; } = new ConsoliAds();
    /// <summary>Raised once a rewarded video has been watched to its end.</summary>
    public static event Action onRewardedVideoAdShownEvent;
    internal static void ClearEvents() => onRewardedVideoAdShownEvent = null;

    public void initialize(bool userConsent) => Debug.Log("[ads] initialize, consent " + userConsent);
    public void ShowInterstitial(int scene) => Debug.Log("[ads] interstitial " + scene);
    public void ShowRewardedVideo(int scene)
    {
        Debug.Log("[ads] rewarded video " + scene);
        onRewardedVideoAdShownEvent?.Invoke();
    }
}

public class AdmobBigBannerAd
{
    public static AdmobBigBannerAd Instance { get; } = new AdmobBigBannerAd();
    public bool m_consent;
    public void showBigBanner(BigBannerPosition position) => Debug.Log("[ads] big banner " + position);
    public void hideBigBanner() => Debug.Log("[ads] big banner hidden");
}

/// <summary>The store answers unpaid: a purchase fails and grants nothing.</summary>
public class Purchaser
{
    public static Purchaser Instance { get; } = new Purchaser();
    public void BuyInapp(int id) => Debug.Log("[store] purchase " + id + " failed: " + PurchaseFailureReason.PurchasingUnavailable);
}
