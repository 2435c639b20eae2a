using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Runtime.Serialization.Formatters.Binary;
using System.Threading;
using AlleTro;
using UnityEngine;
using UnityHost;
using Xunit;

// The spreadsheet data: downloaded, cached, checked against the web service's version, retried and timed out.
public class SpreadsheetTests : GameTest, IDisposable
{
	readonly int port = FreePort();
	readonly string dataFile;
	SpreadsheetService service;
	List<string> got = new List<string>();

	public SpreadsheetTests()
	{
		dataFile = Path.Combine(DataPath, "spreadsheet.json");
		Environment.SetEnvironmentVariable("SPREADSHEET_URL", "http://127.0.0.1:" + port + "/");
		Serve("1");
	}

	// The data file the service answers from: a version, its forceUpdate flag and, unless broken, its sheets.
	void Serve(string version, bool forceUpdate = false, bool broken = false)
	{
		File.WriteAllText(dataFile, "{\"pass\":\"" + GoogleSpreadsheet.PASSWORD + "\",\"version\":\"" + version + "\",\"forceUpdate\":"
			+ (forceUpdate ? "true" : "false") + ",\"build\":" + version + ",\"buildDate\":\"2017-03-01\""
			+ (broken ? "" : ",\"sheets\":{\"Rewards\":[{\"coins\":100}]}") + "}");
	}

	void Up() { service = new SpreadsheetService(port, dataFile); service.Start(); }
	void Down() { service.Stop(); service = null; }

	static string CacheFile { get { return Path.Combine(GoogleSpreadsheet.GetTempPath(), "data.dat"); } }
	static GoogleSpreadsheet SceneSheet { get { return UnityEngine.Object.FindObjectOfType<GoogleSpreadsheet>(); } }

	// Runs frames at 60 a second of real time, as the example does, so that the service's answers come in on the
	// game's clock, until done or the time is up.
	bool Until(Func<bool> done, float seconds = 10)
	{
		Stopwatch clock = Stopwatch.StartNew();
		for (int n = 1; n <= seconds * 60 && !done(); n++)
		{
			Engine.Frame(1f / 60f);
			double wait = n / 60.0 - clock.Elapsed.TotalSeconds;
			if (wait > 0) Thread.Sleep(TimeSpan.FromSeconds(wait));
		}
		return done();
	}

	bool Until(string text) { return Until(() => Output.Contains(text)); }

	void Restart()
	{
		Engine.Quit();
		Engine.Reset();
		ClearOutput();
		GameScene.Build();
	}

	// A spreadsheet object of its own, filled before it wakes as the scene does.
	GoogleSpreadsheet Sheet(Action<GoogleSpreadsheet> set)
	{
		GameObject go = new GameObject("Sheet");
		go.SetActive(false);
		GoogleSpreadsheet gss = go.AddComponent<GoogleSpreadsheet>();
		gss.webServiceUrl = "http://127.0.0.1:" + port + "/";
		gss.printDebug = true;
		gss.onNewVersionEvent = new GoogleSpreadsheet.UnityEventData();
		set(gss);
		go.SetActive(true);
		return gss;
	}

	[Fact]
	public void FirstStartDownloadsTheDataInForceModeAndCachesIt()
	{
		Up();
		GameScene.Build();
		Assert.True(Until("[call 1]Time "));
		Assert.Contains("downloading in force mode", Output);
		Assert.Equal(1, Count("Requesting data gss1..."));
		GoogleSpreadsheet.Data cached = SceneSheet.GetTempData();
		Assert.Equal("1", cached.version);
		Assert.Equal(100, (int)cached.sheets["Rewards"][0]["coins"]);
	}

	[Fact]
	public void NextStartKeepsTheSameVersionAndReplacesTheCacheWithANewerOne()
	{
		Up();
		GameScene.Build();
		Assert.True(Until("[call 1]Time "));
		Restart();
		Assert.True(Until("[call 1]Time "));
		Assert.Contains("checking if version 1 is updated", Output);
		Assert.Contains("data ok", Output);

		Serve("2");
		Restart();
		Assert.True(Until("[call 1]Time "));
		Assert.Contains("trying to update data (not forced)", Output);
		Assert.Equal("2", SceneSheet.GetTempData().version);
		// The start's callback takes the new version, not the event.
		Assert.Equal(0, Count("new version!!!"));
	}

	[Fact]
	public void AForcedUpdateThatFailsIsRetriedThenTheErrorCallbackRuns()
	{
		Up();
		GameScene.Build();
		Assert.True(Until("[call 1]Time "));
		Serve("2", forceUpdate: true, broken: true);
		Restart();
		// Room for the retries' round trips on a loaded machine: the local timeout is another test's path.
		SceneSheet.updatingDataTimeout = 10;
		Assert.True(Until("[call 1]Get data error"));
		Assert.Contains("trying to update data (forced)", Output);
		Assert.Equal(3, Count("the data json format is not correct"));
		// Two retries a second apart.
		Assert.InRange(Time.unscaledTime, 2, 10);
		Assert.Equal("1", SceneSheet.GetTempData().version);
	}

	[Fact]
	public void WithTheServiceDownTheCacheIsDeliveredElseTheErrorCallbackRuns()
	{
		Up();
		GameScene.Build();
		Assert.True(Until("[call 1]Time "));
		Down();
		Restart();
		Assert.True(Until("[call 1]Time "));
		Assert.Contains("check online version connection error", Output);
		Assert.Contains("data ok", Output);

		// A service that takes the request and never answers: the local timeout delivers the cache.
		TcpListener silent = new TcpListener(IPAddress.Loopback, 0);
		silent.Start();
		Environment.SetEnvironmentVariable("SPREADSHEET_URL", "http://127.0.0.1:" + ((IPEndPoint)silent.LocalEndpoint).Port + "/");
		Restart();
		Assert.True(Until("[call 1]Time "));
		Assert.Contains("connection timed out (local)", Output);
		Assert.True(Time.unscaledTime >= 4);
		silent.Stop();

		File.Delete(CacheFile);
		Restart();
		Assert.True(Until("[call 1]Get data error"));
		Assert.Equal(3, Count("Connection error : "));
	}

	[Fact]
	public void ANewApplicationVersionWipesTheCacheOnce()
	{
		Up();
		GameScene.Build();
		Assert.True(Until("[call 1]Time "));
		Application.version = "1.1";
		Restart();
		Assert.True(Until("[call 1]Time "));
		Assert.Contains("Application version change, removing temporal data", Output);
		Assert.Contains("downloading in force mode", Output);

		Restart();
		Assert.True(Until("[call 1]Time "));
		Assert.DoesNotContain("Application version change", Output);
		Assert.Contains("data ok", Output);
	}

	[Fact]
	public void TheDataIsCheckedAgainAfterRecheckDataEachSeconds()
	{
		Up();
		Sheet(g => { g.recheckDataEachSeconds = 1; g.recheckTickTime = 0.1f; });
		Assert.True(Until(() => Count("checking if version 1 is updated") == 1));
		Stopwatch clock = Stopwatch.StartNew();
		Assert.True(Until(() => Count("checking if version 1 is updated") == 2));
		Assert.InRange(clock.Elapsed.TotalSeconds, 0.9, 3);
	}

	// While a fetch runs, a call with a callback takes the slot with its error callback and a call without keeps it;
	// with no callback waiting, only a new version is told, through onNewVersionEvent.
	[Fact]
	public void CallsWhileAFetchRunsShareItsResult()
	{
		Up();
		GoogleSpreadsheet gss = Sheet(g => { });
		gss.onNewVersionEvent.AddListener(d => got.Add("event " + d.version));
		gss.GetData(d => got.Add("first"), () => got.Add("first error"));
		gss.GetData(null, () => got.Add("null error"));
		gss.GetData(d => got.Add("second " + d.version), () => got.Add("second error"));
		Assert.True(Until(() => got.Count > 0));
		Assert.Equal(new[] { "second 1" }, got);

		Serve("2");
		gss.GetData(null, null);
		Assert.True(Until(() => got.Count > 1));
		Assert.Equal("event 2", got[1]);
		gss.GetData(null, null);
		Assert.True(Until("checked online version mustUpdate:False"));
		Assert.Equal(2, got.Count);
	}

	// The local timeout delivers the cache while a forced download is retried; the error that follows reaches nobody.
	[Fact]
	public void TheTimeoutDeliversTheCacheAndTheLaterErrorReachesNobody()
	{
		Up();
		GoogleSpreadsheet gss = Sheet(g => { g.updatingDataTimeout = 0.5f; g.delayBetweenRetries = 1; });
		Assert.True(Until("saved data"));
		Serve("2", forceUpdate: true, broken: true);
		gss.GetData(d => got.Add(d.version), () => got.Add("error"));
		Assert.True(Until(() => Count("the data json format is not correct") == 3));
		Engine.Run(1);
		Assert.Equal(new[] { "1" }, got);
		Assert.Contains("connection timed out (local)", Output);

		// The timeout of a fetch that ended early answers no later fetch: without a cache, its error comes.
		Serve("1");
		gss.GetData(d => got.Add(d.version), () => got.Add("error"));
		Assert.True(Until(() => got.Count > 1));
		File.Delete(CacheFile);
		Serve("2", broken: true);
		gss.GetData(d => got.Add(d.version), () => got.Add("error"));
		Assert.True(Until(() => Count("the data json format is not correct") == 6));
		Engine.Run(1);
		Assert.Equal(new[] { "1", "1", "error" }, got);
	}

	// A failed update that is not forced, or a check answered with nothing, leaves the cached version in use.
	[Fact]
	public void TheCachedVersionServesWhenTheUpdateOrTheCheckFails()
	{
		Up();
		GoogleSpreadsheet gss = Sheet(g => { });
		Assert.True(Until("saved data"));
		Serve("2", broken: true);
		gss.GetData(d => got.Add(d.version), () => got.Add("error"));
		Assert.True(Until(() => got.Count > 0));
		Assert.Equal(1, Count("the data json format is not correct"));

		string empty = Path.Combine(DataPath, "empty");
		File.WriteAllText(empty, "");
		gss.webServiceUrl = new Uri(empty).AbsoluteUri;
		gss.GetData(d => got.Add(d.version), () => got.Add("error"));
		Assert.True(Until(() => got.Count > 1));
		Assert.Equal(new[] { "1", "1" }, got);
		Assert.Contains("unable to check data version. Trusting current data state.", Output);
	}

	[Fact]
	public void TheCacheReadsOnlyASerializedString()
	{
		GoogleSpreadsheet gss = Sheet(g => { g.checkDataOnStart = false; g.recheckDataEachSeconds = int.MaxValue; });
		string json = "{\"sheets\":{},\"version\":\"3\",\"build\":3,\"buildDate\":\"2017-03-01\"}";
		BinaryFormatter formatter = new BinaryFormatter();
		using (FileStream s = File.Create(CacheFile)) formatter.Serialize(s, new List<string> { json });
		Assert.Null(gss.GetTempData());
		Assert.Contains("failed to deserialize", Output);

		using (FileStream s = File.Create(CacheFile)) formatter.Serialize(s, json);
		Assert.Equal("3", gss.GetTempData().version);
		// The build date reads the same on any device; a root that is no object is no data.
		CultureInfo culture = CultureInfo.CurrentCulture;
		CultureInfo.CurrentCulture = new CultureInfo("ar-SA");
		try { Assert.Equal(new DateTime(2017, 3, 1), gss.GetTempData().buildDate); }
		finally { CultureInfo.CurrentCulture = culture; }
		using (FileStream s = File.Create(CacheFile)) formatter.Serialize(s, "[" + json + "]");
		Assert.Null(gss.GetTempData());
	}

	public new void Dispose()
	{
		if (service != null) Down();
		Application.version = "1.0";
		base.Dispose();
	}
}
