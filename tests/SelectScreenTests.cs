using System.Collections.Generic;
using UnityEngine;
using UnityHost;
using Xunit;

// The game loads to the character select screen, and the arrows browse the characters.
public class SelectScreenTests : GameTest
{
	static UIPlay Play { get { return Object.FindObjectOfType<UIPlay>(); } }
	static bool Shown(GameObject go) { return go.activeInHierarchy; }

	[Fact]
	public void StartLoadsToTheSelectPanelWithTheFirstCharacterFocused()
	{
		StartGame();

		Assert.True(UIManager.Instance.Loading >= 0.94f);
		Assert.True(UIManager.Instance.IsPanelSelect());
		Assert.False(UIManager.Instance.IsPanelGameplay());
		Assert.Contains("panel PanelSelect", GameScene.Show());
		Assert.False(Find("BttSelectLeft").GetComponent<UISprite>().enabled);
		Assert.True(Find("BttSelectRight").GetComponent<UISprite>().enabled);
		Assert.False(Shown(Play.playLb));
		Assert.Equal("0", Play.buyLbCoin.GetComponent<UILabel>().text);
		Assert.Equal(1, Count("analytics event: Install"));
		Assert.Equal(1, Count("analytics screen: Loading"));
		Assert.Equal(1, Count("analytics screen: MainMenu_Player01"));

		// A second start on the same data folder is no first install.
		Engine.Quit();
		Engine.Reset();
		ClearOutput();
		StartGame();
		Assert.True(UIManager.Instance.IsPanelSelect());
		Assert.Equal(0, Count("Install"));
	}

	[Fact]
	public void LoadingEndsOnlyWhenPoolsAndBlocksAreBuilt()
	{
		List<float> steps = new List<float>();
		EventManager.Loading += (s, e) => steps.Add(e.Progress);
		StartGame();

		float sum = 0;
		foreach (float step in steps) sum += step;
		// Each pool and each theme's blocks report a step; pools and blocks each sum to one, UIManager halves them.
		Assert.Equal(7 + 3, steps.Count);
		Assert.Equal(2f, sum, 3);
		Assert.Equal(1f, UIManager.Instance.Loading, 3);
		Assert.Equal(1, Count("analytics screen: MainMenu_Player01"));
	}

	[Fact]
	public void ArrowsAndTapsBrowseOneCharacterAtATimeAndStopAtTheEnds()
	{
		StartGame();
		List<int> focus = new List<int>();
		EventManager.FocusPlayer += (s, e) => focus.Add(e.FocusedPlayer);

		Tap(false);
		Assert.Equal(new[] { 1 }, focus);
		Assert.Equal("UNLOCK AT LEVEL 3", Play.buyLbLevel.GetComponent<UILabel>().text.Replace("\n", " "));
		Assert.True(Shown(UIManager.Instance.iconLock));
		Assert.True(Find("BttSelectLeft").GetComponent<UISprite>().enabled);

		Click("BttSelectRight");
		Assert.Equal(new[] { 1, 2 }, focus);
		Assert.False(Find("BttSelectRight").GetComponent<UISprite>().enabled);
		Assert.Equal(1, Count("analytics screen: MainMenu_Player03"));

		// Past the last character the focus stays.
		Tap(false);
		Assert.Equal(new[] { 1, 2 }, focus);

		Click("BttSelectLeft");
		Tap(true);
		Assert.Equal(new[] { 1, 2, 1, 0 }, focus);
		Assert.False(Find("BttSelectLeft").GetComponent<UISprite>().enabled);
		Assert.Equal("0", Play.buyLbCoin.GetComponent<UILabel>().text);
		Tap(true);
		Assert.Equal(new[] { 1, 2, 1, 0 }, focus);
	}

	[Fact]
	public void ParameterBarsFollowTheFocusedCharacter()
	{
		StartGame();
		UISprite speed = Object.FindObjectOfType<UISpeedParameter>().GetComponent<UISprite>();
		float first = speed.fillAmount;

		Click("BttSelectRight");
		Click("BttSelectRight");

		// The fastest character fills the bar; the others fill it by their speed over the range.
		Assert.Equal(1f, speed.fillAmount, 3);
		Assert.True(first < speed.fillAmount);
		Assert.Equal((30f - 20f) / (38f - 20f), first, 3);
	}

	[Fact]
	public void DeviceModelTranslatorNamesKnownIdsAndPassesOthersThrough()
	{
		Assert.Equal("iPhone SE", DeviceModelTranslator.GetDeviceModel("iPhone8,4"));
		Assert.Equal("iPhone9,1", DeviceModelTranslator.GetDeviceModel("iPhone9,1"));
	}
}
