using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using UnityEngine;
using UnityHost;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts a clean engine on a fresh data folder and captures what the game prints.
public abstract class GameTest : IDisposable
{
	protected readonly string DataPath = Directory.CreateTempSubdirectory("game-test").FullName;
	readonly StringWriter output = new StringWriter();
	readonly TextWriter console = Console.Out;

	protected GameTest()
	{
		Environment.SetEnvironmentVariable("UNITY_DATA_PATH", DataPath);
		Environment.SetEnvironmentVariable("REVMOB_NO_FILL", null);
		Environment.SetEnvironmentVariable("ADMOB_NO_FILL", null);
		Engine.Reset();
		// Each test starts with no listener on the static events, so that none left by an earlier test runs in it.
		foreach (Type t in new[] { typeof(EventManager), typeof(AlleTro.Bridge), typeof(Application) })
			foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public))
				if (typeof(Delegate).IsAssignableFrom(f.FieldType)) f.SetValue(null, null);
		// The cross promotions make their cache folder once a process; each test has its own data folder.
		foreach (FieldInfo f in typeof(AlleTro.CrossPromotionsController).GetFields(BindingFlags.Static | BindingFlags.NonPublic))
			f.SetValue(null, f.FieldType == typeof(bool) ? false : null);
		GameplayData.GameplayState = Gameplay.State.Offgame;
		GameplayData.TutorialActive = false;
		Console.SetOut(output);
	}

	// A returning player with the free character and the tutorial done, on a race that is not the day's first and
	// with the boss's odds spent, so that no boss comes.
	protected static readonly string[] ReturningRacer =
		{ "int Player_0=1", "int TutorialDone=1", "string FirstInstalation=False", "string NewDayTime=" + long.MaxValue, "float bossOdds=0" };

	// Starts from a saved PlayerPrefs file, as a returning player does.
	protected void SavedPrefs(params string[] lines)
	{
		Directory.CreateDirectory(Path.Combine(DataPath, "files"));
		File.WriteAllLines(Path.Combine(DataPath, "files", "PlayerPrefs.txt"), lines);
		Engine.Reset();
	}

	protected string Output { get { return output.ToString(); } }

	protected void ClearOutput() { output.GetStringBuilder().Clear(); }

	// Starts the game as the example does and lets it load. The promotions come in real time and shuffle with the
	// game's random numbers: once they are in, the seed the game took from the clock is fixed again, so that a test's
	// road repeats from run to run.
	protected void StartGame(float seconds = 4)
	{
		GameScene.Build();
		Engine.Run(seconds);
		for (int n = 0; n < 300 && !CrossPromotion.Instance.IsCrossPromotionEnabled(); n++)
		{
			Thread.Sleep(10);
			Engine.Frame(1f / 60f);
		}
		UnityEngine.Random.seed = 1;
	}

	// A port of this machine where nothing listens yet, for a local server of a test.
	protected static int FreePort()
	{
		TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		int port = ((IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop();
		return port;
	}

	protected static GameObject Find(string name) { return GameObject.Find(name); }

	protected static string Text(string name) { return Find(name).GetComponent<UILabel>().text; }

	protected static void Click(string name) { Engine.Send(Find(name), "OnClick"); Engine.Run(0.1f); }

	protected static void Tap(bool left)
	{
		Input.HoldTouch(new Vector2(left ? Screen.width * 0.25f : Screen.width * 0.75f, Screen.height * 0.5f));
		Engine.Frame(1f / 60f);
		Input.ReleaseTouch();
		Engine.Run(0.1f);
	}

	protected int Count(string text) { return Output.Split('\n').Count(l => l.Contains(text)); }

	public void Dispose()
	{
		Engine.Reset();
		Console.SetOut(console);
		Directory.Delete(DataPath, true);
	}
}
