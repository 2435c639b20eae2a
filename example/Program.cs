// The game's start: builds the scene, runs frames at 60 per second of real time and reads the host's commands
// from standard input, one a line (see README).
using System;
using System.Collections;
using System.Diagnostics;
using System.Globalization;
using System.Threading;
using UnityEngine;
using UnityHost;

public static class Program
{
	/// <summary>
	/// One frame lasts 1/60 s, about 0.0167 s; each frame steps the engine by this fixed time
	/// whatever the real gap was.
	/// </summary>
	const float FrameTime = 1f / 60f;
	static readonly Stopwatch clock = Stopwatch.StartNew();
	/// <summary>
	/// The clock reading, in seconds, at which the next frame is due; Run advances it one FrameTime
	/// a frame and Command lifts it to the present.
	/// </summary>
	static double nextFrame;

	public static void Main()
	{
		GameScene.Build();
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0) continue;
			if (words[0] == "quit") break;
			Command(words);
		}
		Engine.Quit();
	}

	static void Run(float seconds)
	{
		// Frames to run, at least one: "wait 0.5" gives 0.5 / FrameTime = 30 frames, and "wait"
		// with no number still runs one.
		for (int n = Math.Max(1, Mathf.RoundToInt(seconds / FrameTime)); n > 0; n--)
		{
			nextFrame += FrameTime;
			double wait = nextFrame - clock.Elapsed.TotalSeconds;
			// When behind schedule the wait is negative, so frames run back to back until the
			// clock is caught up.
			if (wait > 0) Thread.Sleep(TimeSpan.FromSeconds(wait));
			Engine.Frame(FrameTime);
		}
	}

	static float Seconds(string[] words, int i, float otherwise)
	{
		// Invariant culture reads "0.5" as a half under any locale.
		return words.Length > i ? float.Parse(words[i], CultureInfo.InvariantCulture) : otherwise;
	}

	static IEnumerator ForceCrash()
	{
		Reports.Reports.ForceCrash();
		yield break;
	}

	static void Command(string[] words)
	{
		// Without this, time spent idle between commands would be owed, and the next frames would
		// run unpaced to catch up.
		nextFrame = Math.Max(nextFrame, clock.Elapsed.TotalSeconds);
		switch (words[0])
		{
			case "wait":
				Run(Seconds(words, 1, 0));
				break;
			case "tap":
				Input.HoldTouch(new Vector2(words[1] == "left" ? Screen.width * 0.25f : Screen.width * 0.75f, Screen.height * 0.5f));
				Run(Seconds(words, 2, FrameTime));
				// Released only after Run, so the touch is held for every frame of the tap.
				Input.ReleaseTouch();
				break;
			case "click":
				GameObject target = GameObject.Find(words[1]);
				if (target == null) Console.WriteLine("no active object " + words[1]);
				else Engine.Send(target, "OnClick");
				break;
			case "show":
				foreach (string s in GameScene.Show()) Console.WriteLine(s);
				break;
			case "prefs":
				foreach (string s in PlayerPrefs.Entries()) Console.WriteLine(s);
				break;
			case "pause":
			case "resume":
				// One message for both: pause sends true and resume sends false.
				Engine.Broadcast("OnApplicationPause", words[0] == "pause");
				break;
			case "dialog":
				if (!AlleTro.Dialog.Answer(words[1] == "yes")) Console.WriteLine("no dialog open");
				break;
			case "crumb":
				Reports.BreadCrumbsReport.Log(string.Join(" ", words, 1, words.Length - 1));
				break;
			case "crash":
				// The game's forced crash, run in a coroutine as a script would: the engine logs what it throws.
				ReportsGameObjectSingleton.GetComponent().StartCoroutine(ForceCrash());
				break;
			default:
				Console.WriteLine("unknown command: " + string.Join(" ", words));
				break;
		}
	}
}
