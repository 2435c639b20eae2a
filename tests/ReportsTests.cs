/*
 * Runs the console example Program.Main as a series of program starts, with commands fed through
 * standard input, and checks the files the reports leave in the data folder and what a local
 * ReportServer receives. Each Run resets the engine, the log event and both lastReport fields, so
 * a start sees only what is on disk; the constructor gives each test a new settings instance to
 * change. Until a send succeeds, breadcrumbs, exceptions and the screenshot stay on disk and build
 * up across starts.
 */
using System;
using System.Globalization;
using System.IO;
using System.Reflection;
using Reports;
using UnityEngine;
using UnityHost;
using Xunit;

// The reports: breadcrumbs and exceptions kept for the next start, which posts them with the engine's crash report.
public class ReportsTests : GameTest
{
	/// <summary>
	/// Parts and Files line up by index: each form part is backed by the file at the same position.
	/// </summary>
	static readonly string[] Parts = { "crash_log", "exceptions_log", "screenshot_image", "breadcrumbs_log" };
	static readonly string[] Files = { "crashes/crash.txt", "cache/ExceptionsLog.txt", "files/ExceptionsScreenshot.jpg", "cache/BreadCrumbsLog.txt" };
	readonly ReportsSettings settings;
	/// <summary>
	/// Where the ReportServer writes what it receives, one folder per form.
	/// </summary>
	string Forms { get { return Path.Combine(DataPath, "server"); } }

	public ReportsTests()
	{
		// Clearing the private singleton field makes GetInstance build new settings, so changes
		// from an earlier test do not carry over.
		typeof(ReportsSettings).GetField("instance", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
		settings = ReportsSettings.GetInstance();
	}

	// Runs the example with these commands, as a new start of the program.
	void Run(params string[] commands)
	{
		Engine.Reset();
		// The log event is emptied, so only handlers added by this start receive messages.
		typeof(Application).GetField("logMessageReceived", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
		BreadCrumbsReport.lastReport = null;
		ExceptionsReport.lastReport = null;
		// Each command is one line of standard input.
		Console.SetIn(new StringReader(string.Join("\n", commands)));
		Program.Main();
	}

	// Points the game's report address at a free port of this machine, where nothing listens yet.
	static int LocalPort()
	{
		int port = FreePort();
		// Nothing listens on the port until a ReportServer opens it, so a send before then fails.
		Environment.SetEnvironmentVariable("REPORTS_SERVER_URL", "http://127.0.0.1:" + port);
		return port;
	}

	ReportServer Server() { return new ReportServer(Forms, LocalPort()); }

	// A crash report as the engine leaves it after a crash.
	string LeaveCrashReport()
	{
		string file = Path.Combine(DataPath, "crashes", "crash.txt");
		Directory.CreateDirectory(Path.GetDirectoryName(file));
		File.WriteAllText(file, "SIGSEGV in ForceCrash");
		// The fixed write time is what the posted crash file's name is built from.
		File.SetLastWriteTimeUtc(file, new DateTime(2026, 3, 4, 5, 6, 7, DateTimeKind.Utc));
		return file;
	}

	string Data(string file) { return Path.Combine(DataPath, file); }

	[Fact]
	public void BreadcrumbsAreNumberedInTheFileAndBecomeTheLastReportAtTheNextStart()
	{
		Run("crumb race started", "crumb coin taken");
		string[] lines = File.ReadAllLines(Data("cache/BreadCrumbsLog.txt"));
		Assert.Equal(2, lines.Length);
		// Each line is a right-aligned counter, a dot, ten digits and the message.
		Assert.Matches(@"^    1\.\d{10}: race started$", lines[0]);
		Assert.Matches(@"^    2\.\d{10}: coin taken$", lines[1]);

		Run();
		// The next start loads the whole file as one text, each line ending in a newline.
		Assert.Equal(string.Join("\n", lines) + "\n", BreadCrumbsReport.lastReport.text);
		// Unsent, the earlier trail stays ahead of the new run's.
		Run("crumb menu");
		string[] all = File.ReadAllLines(Data("cache/BreadCrumbsLog.txt"));
		Assert.Equal(lines, all[..2]);
		// The counter starts again at 1 for the new run, while the older lines keep theirs.
		Assert.Matches(@"^    1\.\d{10}: menu$", all[2]);
	}

	[Fact]
	public void AnExceptionInAScriptIsLoggedWithItsStackAndAScreenshotScaledAtTheNextStart()
	{
		Run("crash");
		string log = File.ReadAllText(Data("cache/ExceptionsLog.txt"));
		Assert.Matches(@"^    1\.\d{10}: NullReferenceException: ", log);
		Assert.Contains("at Reports.Reports.ForceCrash()", log);

		Run();
		Assert.Equal(log, ExceptionsReport.lastReport.text);
		// At load the screenshot is scaled to fit 512 on its longer side, keeping its proportions.
		Assert.Equal((512, 288), (ExceptionsReport.lastReport.screenshot.width, ExceptionsReport.lastReport.screenshot.height));
		// Unsent, the earlier exception stays in the log ahead of the new run's.
		Run("crash");
		string both = File.ReadAllText(Data("cache/ExceptionsLog.txt"));
		Assert.StartsWith(log, both);
		// Counts the entry header lines: one per exception across both runs.
		Assert.Equal(2, System.Text.RegularExpressions.Regex.Matches(both, @"(?m)^ +\d+\.\d+: ").Count);
	}

	[Fact]
	public void NoScreenshotIsTakenWhenTheSettingsDoNotAsk()
	{
		settings.attachExceptionScreenshot = false;
		Run("crash");
		Assert.True(File.Exists(Data("cache/ExceptionsLog.txt")));
		Assert.False(File.Exists(Data("files/ExceptionsScreenshot.jpg")));
	}

	[Fact]
	public void TheLogsKeepTheirLatestLinesUpToTheSettingsCaps()
	{
		settings.breadcrumbsReportMaxLines = 2;
		settings.exceptionsReportMaxLines = 2;
		settings.attachExceptionScreenshot = false;
		Run("crumb a", "crumb b", "crumb c", "crash", "crash", "crash");
		string[] crumbs = File.ReadAllLines(Data("cache/BreadCrumbsLog.txt"));
		Assert.Equal(2, crumbs.Length);
		Assert.Matches(@"^    2\.\d+: b$", crumbs[0]);
		// Each exception queues its message and its stack: a cap of two keeps the newest exception alone.
		string log = File.ReadAllText(Data("cache/ExceptionsLog.txt"));
		// The kept entry is the third: its message, a blank line, then the stack naming
		// ForceCrash.
		Assert.Matches(@"^    3\.\d+: NullReferenceException[^\n]*\n\n[^\n]*ForceCrash", log);
		Assert.Single(System.Text.RegularExpressions.Regex.Matches(log, @"(?m)^ +\d+\.\d+: "));
	}

	/// <summary>
	/// The longer side comes down to 512 and the other follows by the same ratio: 333 × 512 / 1000
	/// = 170.5 gives 170, and an image already within 512 is left as it is.
	/// </summary>
	[Theory]
	[InlineData(720, 1280, 288, 512)]
	[InlineData(1000, 333, 512, 170)]
	[InlineData(400, 300, 400, 300)]
	public void AnEarlierScreenshotIsScaledDownToTheSizeLimit(int width, int height, int scaledWidth, int scaledHeight)
	{
		File.WriteAllText(Path.Combine(Application.temporaryCachePath, "ExceptionsLog.txt"), "error");
		File.WriteAllBytes(Path.Combine(Application.persistentDataPath, "ExceptionsScreenshot.jpg"), new Texture2D(width, height).EncodeToPNG());
		ExceptionsReport.Load(100, true, 512);
		Assert.Equal((scaledWidth, scaledHeight), (ExceptionsReport.lastReport.screenshot.width, ExceptionsReport.lastReport.screenshot.height));
	}

	[Fact]
	public void ACrashReportIsPostedWithTheEarlierReportsAndAllAreDeletedOnceTheServerTakesIt()
	{
		CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		Run("crumb race started", "crash");
		LeaveCrashReport();
		LocalPort();
		Run("wait 1");
		// With nothing listening on the port the send fails, and every report file must stay for
		// the next start.
		Assert.Contains("[REPORTS] last report not sent", Output);
		foreach (string file in Files) Assert.True(File.Exists(Data(file)), file);

		// The server is disposed after this start, so this is the only run that can post to it.
		using (Server()) Run("wait 1");
		Assert.Contains("[REPORTS] last report sent", Output);
		string form = File.ReadAllText(Path.Combine(Forms, "form-1", "form.txt"));
		foreach (string field in new[] { "game_id=" + Application.bundleIdentifier, "os_platform=Android", "os_version=" + SystemInfo.operatingSystem, "device_model=" + SystemInfo.deviceModel })
			Assert.Contains(field, form);
		foreach (string part in Parts) Assert.Contains(part + "=@", form);
		Assert.Equal("SIGSEGV in ForceCrash", File.ReadAllText(Path.Combine(Forms, "form-1", "CrashLog_03-04-2026_05-06-07_UTC.txt")));
		// Once the server has taken the form, all four files are deleted.
		foreach (string file in Files) Assert.False(File.Exists(Data(file)), file);
	}

	[Fact]
	public void NothingIsPostedWithoutACrashReportOrWithCrashReportsOff()
	{
		using (Server())
		{
			Run("crumb race started");
			// Without a crash report nothing is sent, even with a server listening.
			Assert.Contains("[REPORTS] there is no crash report to send", Output);
			string crash = LeaveCrashReport();
			settings.sendCrashReports = false;
			Run("wait 0.5");
			// No form folder means the server got nothing, and the crash file stays for a later
			// start.
			Assert.False(Directory.Exists(Forms));
			Assert.True(File.Exists(crash));
		}
	}

	[Theory]
	[InlineData("attachBreadcrumbsReport", "breadcrumbs_log", "cache/BreadCrumbsLog.txt")]
	[InlineData("attachExceptionsReport", "exceptions_log screenshot_image", "cache/ExceptionsLog.txt files/ExceptionsScreenshot.jpg")]
	[InlineData("attachExceptionScreenshot", "screenshot_image", "")]
	public void AReportTurnedOffIsLeftOutOfTheFormAndKept(string setting, string partsLeftOut, string filesKept)
	{
		Run("crumb race started", "crash");
		LeaveCrashReport();
		// The named public setting is switched off after the reports were written but before the
		// start that sends them.
		typeof(ReportsSettings).GetField(setting).SetValue(settings, false);
		using (Server()) Run("wait 1");
		string form = File.ReadAllText(Path.Combine(Forms, "form-1", "form.txt"));
		foreach (string part in Parts) Assert.Equal(!partsLeftOut.Contains(part), form.Contains(part + "=@"));
		// Only the listed files must survive; with the screenshot switched off at sending time,
		// its file is deleted even though it was not sent.
		foreach (string file in Files) Assert.Equal(filesKept.Contains(file), File.Exists(Data(file)));
	}
}
