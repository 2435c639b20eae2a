// Stand-in for the RevMob SDK: the session, a link and a rewarded video (the game's abstract RevMobLink and
// RevMobFullscreen). Its native side answers with messages to the listener object named at Start, as
// UnitySendMessage does: on the next frame at the soonest. Ads are served; a rewarded video plays VideoSeconds
// seconds. With the environment variable REVMOB_NO_FILL=1 every ad reports that it could not be loaded instead.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityHost;

public class RevMob
{
	public const float VideoSeconds = 3f;

	private readonly string listener;

	private RevMob(string listener)
	{
		this.listener = listener;
	}

	static bool NoFill { get { return Environment.GetEnvironmentVariable("REVMOB_NO_FILL") == "1"; } }

	public static RevMob Start(Dictionary<string, string> appIds, string gameObjectName)
	{
		RevMob session = new RevMob(gameObjectName);
		session.report(0, null, "SessionIsStarted");
		return session;
	}

	public RevMobLink CreateLink()
	{
		return new Link(this);
	}

	public RevMobFullscreen CreateRewardedVideo()
	{
		RewardedVideo video = new RewardedVideo(this);
		report(0, "Fullscreen", video.loaded ? "RewardedVideoLoaded" : "RewardedVideoNotCompletelyLoaded");
		return video;
	}

	// Sends the messages, with the ad's type, to the listener object after the given seconds.
	private Coroutine report(float seconds, string adType, params string[] messages)
	{
		GameObject go = GameObject.Find(listener);
		return go.GetComponent<MonoBehaviour>().StartCoroutine(deliver(go, seconds, adType, messages));
	}

	private static IEnumerator deliver(GameObject go, float seconds, string adType, string[] messages)
	{
		yield return seconds > 0 ? new WaitForSeconds(seconds) : null;
		foreach (string m in messages) Engine.Send(go, m, adType);
	}

	class Link : RevMobLink
	{
		readonly RevMob session;

		public Link(RevMob session)
		{
			this.session = session;
		}

		public override void Open()
		{
			if (NoFill)
			{
				session.report(0, "Link", "AdDidFail");
				return;
			}
			Console.WriteLine("RevMob link opened");
			session.report(0, "Link", "AdDisplayed", "UserClickedInTheAd");
		}

		public override void Cancel() { }
	}

	class RewardedVideo : RevMobFullscreen
	{
		readonly RevMob session;
		public bool loaded = !NoFill;
		Coroutine playing;

		public RewardedVideo(RevMob session)
		{
			this.session = session;
		}

		public override void Show() { ShowRewardedVideo(); }

		public override void ShowVideo() { ShowRewardedVideo(); }

		public override void ShowRewardedVideo()
		{
			if (!loaded) return;
			loaded = false;
			Console.WriteLine("RevMob rewarded video playing");
			session.report(0, "Fullscreen", "RewardedVideoStarted");
			playing = session.report(VideoSeconds, "Fullscreen", "RewardedVideoFinished", "RewardedVideoCompleted", "UserClosedTheAd");
		}

		// Closing the video before its end: it is dismissed without completion.
		public override void Hide()
		{
			if (playing == null) return;
			GameObject.Find(session.listener).GetComponent<MonoBehaviour>().StopCoroutine(playing);
			playing = null;
			session.report(0, "Fullscreen", "UserClosedTheAd");
		}
	}
}
