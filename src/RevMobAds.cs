using System.Collections.Generic;
using UnityEngine;

// The game's side of the RevMob SDK, on the object named RevMob: the SDK answers with messages to this object.
public class RevMobAds : MonoBehaviour
{
	public string androidAppId;

	private RevMob revmob;
	private RevMobFullscreen rewardedVideo;

	void Awake()
	{
		revmob = RevMob.Start(new Dictionary<string, string> { { "Android", androidAppId } }, gameObject.name);
	}

	public void openLink()
	{
		revmob.CreateLink().Open();
	}

	// Loads a rewarded video and plays it once loaded.
	public void showRewardedVideo()
	{
		rewardedVideo = revmob.CreateRewardedVideo();
	}

	//
	// SDK MESSAGES
	//

	void SessionIsStarted()
	{
		Debug.Log("RevMob: session started");
	}

	void AdDidFail(string adType)
	{
		Debug.Log("RevMob: " + adType + " failed");
		EventManager.OnRevMobFailed();
	}

	void RewardedVideoLoaded()
	{
		rewardedVideo.ShowRewardedVideo();
	}

	void RewardedVideoNotCompletelyLoaded()
	{
		AdsManager.RewardedVideoClosed();
		AdDidFail("Rewarded video");
	}

	void RewardedVideoStarted()
	{
		AdsManager.RewardedVideoStarted();
	}

	void RewardedVideoCompleted()
	{
		AdsManager.RewardedVideoCompleted();
	}

	void UserClosedTheAd()
	{
		AdsManager.RewardedVideoClosed();
	}
}
