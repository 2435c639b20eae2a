using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using AlleTro;
using Parse;
using UnityEngine;
using UnityHost;
using Xunit;

// The cross promotion: promotions queried from the Parse server, cached with their icons, shown and rotated.
public class CrossPromotionTests : GameTest
{
	const string ExpiryKey = "DodgePro" + CrossPromotionsController.PROMOTIONS_CACHE_EXPIRATION_DATE_KEY;
	static readonly string Icon = new Uri(Path.Combine(AppContext.BaseDirectory, "CrossPromotion", "sky_jumper.png")).AbsoluteUri;

	static UITexture IconTexture { get { return CrossPromotion.Instance.crossPromotionTexture; } }

	// Starts the game, with the Parse server holding the given data file instead of the example's, and runs frames
	// until the icon shows, for ten seconds at most: the server and the downloads answer in real time.
	void Start(string dataFile = null)
	{
		GameScene.Build();
		if (dataFile != null) ParseServer.DataFile = dataFile;
		Until(() => CrossPromotion.Instance.IsCrossPromotionEnabled());
	}

	static void Until(Func<bool> done)
	{
		// Four seconds of game time always run first; after that, up to ten seconds of wall time
		// bound the wait. A wait that runs out simply returns, and the assertions that follow
		// catch it.
		Engine.Run(4);
		for (DateTime end = DateTime.UtcNow.AddSeconds(10); !done() && DateTime.UtcNow < end; ) Engine.Frame(1f / 60f);
	}

	void Restart()
	{
		// Quit and then Reset give a fresh engine, and ClearOutput empties the counted lines, so
		// Count only sees what the next start logs.
		Engine.Quit();
		Engine.Reset();
		ClearOutput();
	}

	string Data(string json)
	{
		string file = Path.Combine(DataPath, "parse.json");
		// Single quotes become double quotes, so no value may hold an apostrophe, and each ICON
		// becomes a Parse file object whose url is Icon.
		File.WriteAllText(file, json.Replace('\'', '"').Replace("ICON", "{ \"__type\": \"File\", \"url\": \"" + Icon + "\" }"));
		return file;
	}

	[Fact]
	public void StartQueriesThePromotionsShowsTheFirstByOrderAndCachesThem()
	{
		Start();

		Assert.Equal(1, Count("Parse query: CrossPromotion"));
		Assert.Equal(1, Count("Parse query: DodgeProIcons"));
		Assert.True(IconTexture.gameObject.activeInHierarchy);
		Assert.True(CrossPromotion.Instance.IsCrossPromotionEnabled());
		Assert.Equal("Sky Jumper", CrossPromotion.Instance.GetTitle());
		Assert.Equal(8, IconTexture.mainTexture.width);
		string cache = CrossPromotionsController.GetTemporaryPath();
		Assert.True(File.Exists(Path.Combine(cache, "sky_jumper.png")));
		Assert.True(File.Exists(Path.Combine(cache, "tile_puzzle.png")));
		Assert.True(File.Exists(Path.Combine(cache, "DodgePro" + CrossPromotionsController.PROMOTIONS_CACHE_FILENAME)));
		DateTime expiry = DateTime.FromBinary(long.Parse(PlayerPrefs.GetString(ExpiryKey)));
		// The expiry is saved as DateTime.ToBinary text and must lie one day ahead, within a tenth
		// of an hour.
		Assert.InRange(expiry, DateTime.UtcNow.AddHours(23.9), DateTime.UtcNow.AddHours(24));
	}

	[Fact]
	public void TheCacheServesWithinTheExpiryAndWithoutServerDataTheServerAfterTheExpiry()
	{
		Start();
		Restart();

		Start();
		Assert.Equal(0, Count("Parse query"));
		Assert.Equal("Sky Jumper", CrossPromotion.Instance.GetTitle());
		// The cached icon comes back with its pixels.
		Color c = ((Texture2D)IconTexture.mainTexture).GetPixels()[0];
		Assert.Equal(new Color32(40, 120, 220, 255), (Color32)c);

		// Moving the saved expiry a minute into the past makes the next start query the server
		// again.
		PlayerPrefs.SetString(ExpiryKey, DateTime.UtcNow.AddMinutes(-1).ToBinary().ToString());
		Restart();
		Start();
		Assert.Equal(1, Count("Parse query: CrossPromotion"));
		Assert.True(DateTime.FromBinary(long.Parse(PlayerPrefs.GetString(ExpiryKey))) > DateTime.UtcNow.AddHours(23));

		PlayerPrefs.SetString(ExpiryKey, DateTime.UtcNow.AddMinutes(-1).ToBinary().ToString());
		Restart();
		// The query runs against a data file that does not exist, and the expired cache still
		// serves the title and icon.
		Start(Path.Combine(DataPath, "missing.json"));
		Assert.Equal(1, Count("Parse query: CrossPromotion"));
		Assert.Equal("Sky Jumper", CrossPromotion.Instance.GetTitle());
		Assert.True(IconTexture.gameObject.activeInHierarchy);
	}

	[Fact]
	public void EachRaceMovesTheIconToTheNextPromotionAndAClickViewsIt()
	{
		SavedPrefs("int Player_0=1", "int TutorialDone=1", "string FirstInstalation=False");
		Start();
		Click("CrossPromotionIcon");
		Assert.Equal(1, Count("store product shown: market://details?id=com.studio.skyjumper"));
		// The number after the title goes 1 and then 2 as the icon moves on from Sky Jumper to
		// Tile Puzzle.
		Assert.Equal(1, Count("analytics event: CrossPromotion, Sky Jumper, 1"));

		Click("BttPlay");
		while (GameplayData.GameplayState != Gameplay.State.DeadEnd) Engine.Frame(1f / 60f);
		Engine.Run(1);
		Click("BttEndRace");
		Click("CrossPromotionIcon");
		Assert.Equal(1, Count("store product shown: market://details?id=com.studio.tilepuzzle"));
		Assert.Equal(1, Count("analytics event: CrossPromotion, Tile Puzzle, 2"));

		// Once destroyed, the icon leaves the race's end alone.
		CrossPromotion promotion = CrossPromotion.Instance;
		UnityEngine.Object.Destroy(promotion);
		EventManager.OnEndRace();
		// Index 1 is where the single race before left it.
		Assert.Equal(1, promotion.GetIndex());
	}

	[Fact]
	public void TheQueryPicksTheGamesOwnActiveSupportedRowAndLeavesOutItemsWithoutBundleOrInstalled()
	{
		// The game's own bundle id tag wins over the promotion tag unless the row is inactive, of a type that is no
		// class or pending for this game; those lead to a table whose item would show.
		Start(Data(@"{ 'CrossPromotion': [
			{ 'tag': 'DodgePro', 'promotionid': 'Wrong', 'promotiontype': 'IconPromotion', 'promotiontime': 1, 'active': true },
			{ 'tag': 'com.game.racing', 'promotionid': 'Own', 'promotiontype': 'IconPromotion', 'promotiontime': 1, 'active': true },
			{ 'tag': 'com.game.racing', 'promotionid': 'Wrong', 'promotiontype': 'IconPromotion', 'active': false },
			{ 'tag': 'com.game.racing', 'promotionid': 'Wrong', 'promotiontype': 'BannerPromotion', 'active': true },
			{ 'tag': 'com.game.racing', 'promotionid': 'Wrong', 'promotiontype': 'IconPromotion', 'active': true, 'androidpending': ['com.game.racing'] } ],
		'Wrong': [ { 'bundleid': 'com.w', 'title': 'Wrong', 'url': 'u', 'icon': ICON, 'active': true } ],
		'Own': [
			{ 'bundleid': 'com.a', 'title': 'A', 'androidtitle': 'Android A', 'url': 'ua', 'order': 1, 'icon': ICON, 'active': true },
			{ 'title': 'No bundle', 'url': 'ub', 'icon': ICON, 'active': true },
			{ 'bundleid': 'com.c', 'androidbundleid': 'com.game.racing', 'title': 'Installed', 'url': 'uc', 'icon': ICON, 'active': true },
			{ 'bundleid': 'com.d', 'title': 'Inactive', 'url': 'ud', 'icon': ICON, 'active': false } ] }"));

		Assert.Equal(1, Count("Parse query: Own"));
		Assert.Equal(0, Count("Parse query: Wrong"));
		// Of Own's items only A remains, shown by its androidtitle; the others have no bundle id,
		// carry the game's own Android bundle id as if installed, or are inactive.
		Assert.Equal("Android A", CrossPromotion.Instance.GetTitle());
		CrossPromotion.Instance.changeCrossPromotion();
		// With one item left, moving to the next wraps back to index 0.
		Assert.Equal(0, CrossPromotion.Instance.GetIndex());
	}

	[Fact]
	public void APromotionTypeThatIsNoClassIsSkippedAndNothingIsCached()
	{
		string file = Data(@"{ 'CrossPromotion': [ { 'tag': 'Tag', 'promotionid': 'Banners', 'promotiontype': 'BannerPromotion', 'active': true } ],
			'Banners': [ { 'bundleid': 'com.a', 'title': 'A', 'url': 'ua', 'icon': ICON, 'active': true } ] }");
		ParseServer.DataFile = file;
		List<Promotions> answers = new List<Promotions>();
		// GetPromotions is called directly, without the scene, and its callback collects the
		// answer.
		CrossPromotionsController.GetPromotions("Tag", new List<string> { "IconPromotion", "BannerPromotion" }, p => answers.Add(p));
		Until(() => answers.Count > 0);

		Assert.Equal(1, Count("Parse query: Banners"));
		// The single answer is null, and no expiry is saved under Tag, so nothing was cached.
		Assert.Equal(new Promotions[] { null }, answers);
		Assert.False(PlayerPrefs.HasKey("Tag" + CrossPromotionsController.PROMOTIONS_CACHE_EXPIRATION_DATE_KEY));
	}
}
