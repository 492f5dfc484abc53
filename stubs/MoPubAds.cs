// Stand-in for the MoPub rewarded-video ad plug-in: no ad service is reached. A requested video
// counts as loaded at once and a shown one as watched through; each callback reaches the scene's
// scripts as a message, the way the plug-in delivers them.
using UnityEngine;

public class MoPubAds
{
	public static string _HeyZappVideoRewardId = "rewarded-video";

	public static void requestRewardVideo (string adUnitId)
	{
		Host.Broadcast ("onRewardedVideoLoadedEvent", adUnitId);
	}

	public static void showRewardVideo (string adUnitId)
	{
		Host.Broadcast ("onRewardedVideoReceivedRewardEvent");
	}
}
