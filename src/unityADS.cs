using UnityEngine.Advertisements;

/// <summary>
/// Ads through Unity Ads. Any purchase means no ads, and an ad waits GlobalSetting.ADfCD seconds
/// after the last one.
/// </summary>
public class unityADS
{
    public static void showAD()
    {
        if (!IAPManager.Instance.can_Buy_no_Ads() || !GlobalSetting.core.CompADTime1())
        {
            return;
        }
        Advertisement.Show("video");
        GlobalSetting.core.SetADTime();
    }

    public static void showRewardedAD()
    {
        Advertisement.Show("rewardedVideo");
    }
}
