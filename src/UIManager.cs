/*
 * Drives the menu, HUD, save-me, score and XP panels by reacting to game events and by
 * Open/Close/Is calls from other code. Awake registers the singleton, activates every panel and
 * subscribes the handlers to the static EventManager events, and OnDestroy removes them. Start
 * checks for installed packages, applies day or night shadow alpha and the platform layout, then
 * WaitLoading polls the progress summed from Loading events, raises OnLoadingEnded, rebases
 * position tweens onto the current layout and opens the selection panel. During a race the
 * handlers show and hide HUD groups and restart tweens for score gains, turbo, boss phases and
 * tutorial steps.
 */
using UnityEngine;
using System.Collections;
using System;

/// <summary>
/// Reached through the static Instance; every scene reference below is assigned in the inspector
/// and used without null checks, so each must be set.
/// </summary>
public class UIManager : MonoBehaviour
{

#region Attributes

	/// <summary>
	/// These eight panels are switched together by showAllPanels and hideAllPanels, so a new panel
	/// must be added to both.
	/// </summary>
	[Space(10)] [Header("Panels", order = 1)]
	public GameObject panelLoad;
	public GameObject panelSelect;
	public GameObject panelOptions;
	public GameObject panelGameplay;
	public GameObject panelScore;
	public GameObject panelSaveMe;

	public GameObject panelXP;
	public GameObject panelLevelUpXP;
	
	/// <summary>
	/// Selection-screen buttons; OpenPanelSelect and the purchase and refund handlers hide or
	/// re-show bttUnlockAll and bttNoAds.
	/// </summary>
	[Space(10)] [Header("Selection", order = 1)]
	public GameObject bttOptions;

	public GameObject bttCrossPromotion;
	public GameObject bttGift;
	public GameObject iconGiftGoogle;
	public GameObject bttFacebook;
	public GameObject bttTwitter;
	public GameObject bttGoogle;
	public GameObject bttUnlockAll;

    public GameObject bttNoAds;

    /// <summary>
    /// iconLock shows whether the focused player is locked; its TweenScale is held still while
    /// locked and played on unlock, together with iconLockShinning.
    /// </summary>
    public GameObject iconLock;
	public GameObject iconLockShinning;
	
	/// <summary>
	/// initPlatform sets anchors on backOptions and backXP; initDaytime sets the colour of
	/// backScore and backLock.
	/// </summary>
	public GameObject backOptions;
	public GameObject backXP;
	public GameObject backScore;
	public GameObject backLock;

    /// <summary>
    /// Shown together by InitPurchase and hidden together by FinishPurchase.
    /// </summary>
    public GameObject purchaseBackground;
    public GameObject purchaseWaitClock;

	/// <summary>
	/// initPlatform overwrites the x position of these option buttons.
	/// </summary>
	[Space(10)] [Header("Options", order = 1)]
	public GameObject bttSound;
	public GameObject bttLeaderboard;
	public GameObject bttRateUs;

    /// <summary>
    /// Hidden by initPlatform.
    /// </summary>
    public GameObject bttRestore;

    public GameObject window;

	/// <summary>
	/// HUD elements; groupTime, groupTurbos and groupDistance slide in and out through their
	/// TweenPosition components as races and boss phases start and end.
	/// </summary>
	[Space(10)] [Header("Gameplay", order = 1)]
	public GameObject turboBar;
	public GameObject leftArrow;
	public GameObject rightArrow;
	public GameObject leftArrowHighlight;
	public GameObject rightArrowHighlight;
	public GameObject leftHand;
	public GameObject rightHand;
	public GameObject groupDistance;
	public GameObject groupCombo;
	public GameObject groupTurbos;
	public GameObject groupTime;
	public GameObject groupBossTime;
	public GameObject score;
	public GameObject highScore;
	public GameObject cowntDown;
	public GameObject background;

	/// <summary>
	/// Floating labels whose text is rewritten and whose colour, position and scale tweens are
	/// restarted on each score, time or boss event.
	/// </summary>
	public UILabel addScore;
	public UILabel addTime;
	public UILabel bossDefeated;
	public UILabel bossReward;
	public UILabel bossScaped;

	/// <summary>
	/// Boss warning widgets, turned on by the near and prepare handlers and turned off when the
	/// boss begins or a new race starts.
	/// </summary>
	public UISprite eventAlertSignal;
	public UISprite eventAlertRight;
	public UISprite eventAlertLeft;
	public GameObject eventNear;
	public UILabel eventNearAlert;

	/// <summary>
	/// Each entry must carry a UITexture, whose colour initDaytime sets.
	/// </summary>
	public GameObject[] shadows;

    /// <summary>
    /// Hidden on every tutorial state change and restored by endTutorialUI.
    /// </summary>
    public UILabel coins;
    public GameObject coinsIcon;

    /// <summary>
    /// Full-screen sprite used only by fade; inactive outside it.
    /// </summary>
    [Space(10)] [Header("Fade", order = 1)]
	public UISprite fadeSprite;

    /// <summary>
    /// Alpha given to shadow textures by day and by night; at night backResults itself is set to
    /// full alpha instead.
    /// </summary>
    public float alphaUIShadowDay = 0.6f;
    public float alphaUIShadowNight = 0.7f;

    /// <summary>
    /// OpenPanelScore drives newHighScore and the four colour tweens; backResults also supplies the
    /// RGB used for the shadows in initDaytime.
    /// </summary>
    [Space(10)] [Header("Score", order = 1)]
	public GameObject newHighScore;
	public TweenColor titleTC,line1TC,line2TC,line3TC;
	public UITexture backResults;

	/// <summary>
	/// Position tweens whose authored from and to describe a movement; initTweens rebases them onto
	/// the current layout after loading.
	/// </summary>
	[Space(10)] [Header("Tweens", order = 1)]
	public TweenPosition addScoreTweenPos;
	public TweenPosition addTimeTweenPos;

	/// <summary>
	/// Restarted together when the score panel opens; disabled in Awake until initTweens enables
	/// them again.
	/// </summary>
	public TweenPosition[] scoreTweenPos;

	/// <summary>
	/// Restarted by playerInputKeyHandler for the matching side.
	/// </summary>
	public TweenScale[] leftArrowsTweenScale;
	public TweenScale[] rightArrowsTweenScale;

	public TweenColor[] leftArrowsTweenColor;
	public TweenColor[] rightArrowsTweenColor;

	public TweenPosition groupTimeTweenPos;
	public TweenPosition groupTurbosTweenPos;
	public TweenPosition groupDistanceTweenPos;

	/// <summary>
	/// bossNearTweenPos and groupBossTimeTweenPos go through initBossTimeTween, which reads the
	/// authored from as an offset; bossDefeatedTweenPos and bossScapedTweenPos go through
	/// initTweenTo.
	/// </summary>
	public TweenPosition bossNearTweenPos;
	public TweenPosition groupBossTimeTweenPos;
	public TweenPosition bossDefeatedTweenPos;
	public TweenPosition bossScapedTweenPos;

	/// <summary>
	/// Loading progress; each Loading event adds half its Progress, and WaitLoading continues once
	/// this reaches 0.94.
	/// </summary>
	private float loading;
	public float Loading {
		get { return loading; }
	}

	/// <summary>
	/// Countdown length taken from the last RaceDead event and exposed through DeadDuration.
	/// </summary>
	private float deadDuration;
	public float DeadDuration {
		get { return deadDuration; }
	}

	/// <summary>
	/// This class only ever sets it to true, in pauseSaveMeTimerHandler; clearing it is left to the
	/// public setter.
	/// </summary>
	private bool pauseSaveMeTimer;
	public bool PauseSaveMeTimer{
		get { return pauseSaveMeTimer; }
		set { pauseSaveMeTimer = value; }
	}

    /// <summary>
    /// Written by checkPackageInstalled when the platform reply arrives; false until then.
    /// </summary>
    private bool facebookInstalled;
    public bool FacebookInstalled
    {
        get { return facebookInstalled; }
        set { facebookInstalled = value; }
    }

    private bool twitterInstalled;
    public bool TwitterInstalled
    {
        get { return twitterInstalled; }
        set { twitterInstalled = value; }
    }

    private bool googleInstalled;
    public bool GoogleInstalled
    {
        get { return googleInstalled; }
        set { googleInstalled = value; }
    }

    private bool socialNetworkReward;
    public bool SocialNetworkReward
    {
        get { return socialNetworkReward; }
        set { socialNetworkReward = value; }
    }

    /// <summary>
    /// Assigned in Awake; a later Awake on another instance replaces it.
    /// </summary>
    public static UIManager Instance;

	/// <summary>
	/// Last step received from StartTutorialStep; each state event is applied to this step, so a
	/// step event has to come before its state events.
	/// </summary>
	Tutorial.TutorialStep tutorialStep;

    /// <summary>
    /// Sent to the platform package check and compared by exact string in checkPackageInstalled.
    /// </summary>
    string facebookPackage = "com.facebook.katana";
    string twitterPackage = "com.twitter.android";
    string googlePlusPackage = "com.google.android.apps.plus";

    #endregion

    #region MonoBehaviour methods

    /// <summary>
    /// Runs before any Start: registers the singleton, hides the fade sprite and turbo bar,
    /// disables the score tweens so they stay idle until initTweens, activates every panel and
    /// subscribes to events, so Loading events raised from other objects' Start are already
    /// counted.
    /// </summary>
    void Awake()
	{
		loading = 0;
		Instance = this;

        fadeSprite.gameObject.SetActive(false);
        turboBar.SetActive(false);
		disableTweens();
		showAllPanels();
		addListeners();
	}

	// Use this for initialization
	void Start()
	{
        // Subscribes to package replies before issuing the checks.
        enableSocialNetworks();

        initDaytime();
		initPlatform();
		StartCoroutine(WaitLoading());
	}

    #endregion

    #region Coroutines

    /// <summary>
    /// Logs the loading screen, polls once per frame until loading reaches 0.94, waits half a
    /// second more, then raises OnLoadingEnded and moves to the menu. Example: two Loading events
    /// with Progress 1.0 bring loading to 1.0 and release the loop, while a single one leaves it at
    /// 0.5 and the loop keeps waiting.
    /// </summary>
    IEnumerator WaitLoading()
	{
		AlleTro.Bridge.logScreenGoogleAnalytics ("Loading");

		// The label argument depends on whether the first race is done.
		AlleTro.Bridge.logEventGoogleAnalytics ("LoadScreen",
			"_",
			Database.IsFirstRaceDone()? "_" : "Start_ftue");

		while(loading < 0.94F)
		{
            yield return 0;
		}

		// needs to wait a little after red/green on start gameplay
		yield return new WaitForSeconds (0.5F);
		EventManager.OnLoadingEnded();

		AlleTro.Bridge.logScreenGoogleAnalytics ("MainMenu_Player01");


		// Tweens are rebased from each object's local position at this moment; OpenPanelSelect
		// then hides every panel except selection.
		initTweens();
		OpenPanelSelect();
	}

    #endregion

    #region Event handlers

    /// <summary>
    /// Each subscription here has a matching removal in OnDestroy; a new handler needs both.
    /// </summary>
    void addListeners()
	{
		EventManager.Loading += loadingHandler;
		EventManager.SelectToPlay += selectToPlayHandler;
		EventManager.StartRace += startRaceHandler;
		EventManager.RaceDead += raceDeadHandler;
		EventManager.EndRace += endRaceHandler;
		EventManager.EnableTurbo += enableTurboHandler;
		EventManager.DisableTurbo += disableTurboHandler;
        EventManager.StartTutorialStep += startTutorialStepHandler;
        EventManager.StartTutorialState += startTutorialStateHandler;
        EventManager.EndTutorial += endTutorialHandler;
        EventManager.TutorialCowntDown += tutorialCowntDownHandler;
        EventManager.PlayerInputKey += playerInputKeyHandler;
        EventManager.DeadEnd += deadEndHandler;
        EventManager.UnSuspend += unSuspendHandler;
        EventManager.AddExplosionMeters += addExplosionMetersHandler;
        EventManager.AddComboMeters += addComboMetersHandler;
        EventManager.AddTurboMeters += addTurboMetersHandler;
        EventManager.AddTime += addTimeHandler;

        EventManager.NearBeginBoss += bossNearHandler;
        EventManager.PrepareBoss += bossPrepareHandler;
        EventManager.BeginBoss += bossReadyHandler;
        EventManager.EndBoss += endBossHandler;

        EventManager.UnlockPlayer += unlockPlayerHandler;
        EventManager.UnlockAll += unlockAllHandler;
        EventManager.NoAds += noAdsHandler;

        EventManager.RefundUnlockAll += refundUnlockAllHandler;
        EventManager.RefundNoAds += refundNoAdsHandler;

        EventManager.EnableSlipSteam += enableSlipSteamHandler;
        EventManager.DisableSlipSteam += disableSlipSteamHandler;
		EventManager.FocusPlayer += onFocusPlayerHandler;

		EventManager.PauseSaveMeTimer += pauseSaveMeTimerHandler;

		#pragma warning disable 0618
		EventManager.UpdatedXpLevel += updatedXpLevelHandler;
    }

    /// <summary>
    /// Removes every subscription made in addListeners, plus the package reply added in
    /// enableSocialNetworks, so the static events hold no reference to a destroyed instance.
    /// </summary>
    void OnDestroy()
	{
		EventManager.Loading -= loadingHandler;
		EventManager.SelectToPlay -= selectToPlayHandler;
		EventManager.StartRace -= startRaceHandler;
		EventManager.RaceDead -= raceDeadHandler;
		EventManager.EndRace -= endRaceHandler;
		EventManager.EnableTurbo -= enableTurboHandler;
		EventManager.DisableTurbo -= disableTurboHandler;
        EventManager.StartTutorialStep -= startTutorialStepHandler;
        EventManager.StartTutorialState -= startTutorialStateHandler;
        EventManager.EndTutorial -= endTutorialHandler;
        EventManager.TutorialCowntDown -= tutorialCowntDownHandler;
        EventManager.PlayerInputKey -= playerInputKeyHandler;
        EventManager.DeadEnd -= deadEndHandler;
        EventManager.UnSuspend -= unSuspendHandler;
        EventManager.AddExplosionMeters -= addExplosionMetersHandler;
        EventManager.AddComboMeters -= addComboMetersHandler;
        EventManager.AddTurboMeters -= addTurboMetersHandler;
        EventManager.AddTime -= addTimeHandler;
        EventManager.NearBeginBoss -= bossNearHandler;
        EventManager.PrepareBoss -= bossPrepareHandler;
        EventManager.BeginBoss -= bossReadyHandler;
        EventManager.EndBoss -= endBossHandler;
        EventManager.UnlockPlayer -= unlockPlayerHandler;
        EventManager.UnlockAll -= unlockAllHandler;
        EventManager.NoAds -= noAdsHandler;
        EventManager.RefundUnlockAll -= refundUnlockAllHandler;
        EventManager.RefundNoAds -= refundNoAdsHandler;
        EventManager.EnableSlipSteam -= enableSlipSteamHandler;
        EventManager.DisableSlipSteam -= disableSlipSteamHandler;
		EventManager.FocusPlayer -= onFocusPlayerHandler;
		EventManager.PauseSaveMeTimer -= pauseSaveMeTimerHandler;
		EventManager.UpdatedXpLevel -= updatedXpLevelHandler;
        AlleTro.Bridge.OnPackageInstalled -= checkPackageInstalled;
    }

	/// <summary>
	/// Opens the level-up panel only while the score panel is active; level changes at other times
	/// show nothing here.
	/// </summary>
	void updatedXpLevelHandler(object sender, EventArgs e){
		if(IsPanelScore()){
			OpenPanelLevelUpXP();
		}
	}

	void pauseSaveMeTimerHandler(object sender, EventArgs e){
		this.PauseSaveMeTimer = true;
	}

    /// <summary>
    /// Hides the lock when the focused player or everything is unlocked; otherwise shows it with
    /// its scale tween rewound and disabled so it stays still until unlockPlayerHandler plays it.
    /// The shine is cleared in both cases.
    /// </summary>
    void onFocusPlayerHandler(object sender, FocusPlayerEventArgs e)
    {
		if(Database.LoadUnlockPlayer(e.FocusedPlayer) || Database.LoadUnlockAll())
        {
            iconLock.SetActive(false);
        }
        else
        {
            iconLock.SetActive(true);
            iconLock.GetComponent<TweenScale>().ResetToBeginning();
            iconLock.GetComponent<TweenScale>().enabled = false;
        }

        iconLockShinning.SetActive(false);
    }

    /// <summary>
    /// Slipstream shows the combo group; enableTurboHandler hides it again.
    /// </summary>
    void enableSlipSteamHandler(object sender, EventArgs e)
    {
        groupCombo.SetActive(true);
    }

    void disableSlipSteamHandler(object sender, EventArgs e)
    {
        groupCombo.SetActive(false);
    }

    /// <summary>
    /// Walks obj and all its descendants depth first, disabling each UIWidget found without
    /// deactivating any GameObject.
    /// </summary>
    void disableHierarchy(GameObject obj)
    {
        UIWidget widget = obj.GetComponent<UIWidget>();

        if (widget != null)
        {
            widget.enabled = false;
        }
            
        foreach(Transform child in obj.transform)
        {
            disableHierarchy(child.gameObject);
        }

    }

    /// <summary>
    /// Mirror of disableHierarchy: re-enables each UIWidget in obj and all descendants.
    /// </summary>
    void enableHierarchy(GameObject obj)
    {
        UIWidget widget = obj.GetComponent<UIWidget>();
        if (widget != null)
        {
            widget.enabled = true;
        }

        foreach (Transform child in obj.transform)
        {
            enableHierarchy(child.gameObject);
        }
    }

    /// <summary>
    /// Writes the gain and rewinds all three tweens before playing, so back-to-back events each
    /// replay from the start. Example: Score 250 shows "+250".
    /// </summary>
    void addExplosionMetersHandler(object sender, AddExplosionMetersEventArgs e)
    {
        addScore.text = "+" + e.Score;
        addScore.GetComponent<TweenColor>().ResetToBeginning();
        addScore.GetComponent<TweenColor>().PlayForward();
        addScore.GetComponent<TweenPosition>().ResetToBeginning();
        addScore.GetComponent<TweenPosition>().PlayForward();
        addScore.GetComponent<TweenScale>().ResetToBeginning();
        addScore.GetComponent<TweenScale>().PlayForward();
    }

    /// <summary>
    /// Shares the addScore label with the other meter handlers, so a later event replaces this text
    /// and restarts the tweens.
    /// </summary>
    void addComboMetersHandler(object sender, AddComboMetersEventArgs e)
    {
        addScore.text = "COMBO +" + e.Score;
        addScore.GetComponent<TweenColor>().ResetToBeginning();
        addScore.GetComponent<TweenColor>().PlayForward();
        addScore.GetComponent<TweenPosition>().ResetToBeginning();
        addScore.GetComponent<TweenPosition>().PlayForward();
        addScore.GetComponent<TweenScale>().ResetToBeginning();
        addScore.GetComponent<TweenScale>().PlayForward();
    }

    void addTurboMetersHandler(object sender, AddTurboMetersEventArgs e)
    {
        addScore.text = "+" + e.Score;
        addScore.GetComponent<TweenColor>().ResetToBeginning();
        addScore.GetComponent<TweenColor>().PlayForward();
        addScore.GetComponent<TweenPosition>().ResetToBeginning();
        addScore.GetComponent<TweenPosition>().PlayForward();
        addScore.GetComponent<TweenScale>().ResetToBeginning();
        addScore.GetComponent<TweenScale>().PlayForward();
    }

    /// <summary>
    /// Example: ExtraTime 5 shows "EXTRA TIME +5".
    /// </summary>
    void addTimeHandler(object sender, AddTimeEventArgs e)
    {
        addTime.text = "EXTRA TIME +" + e.ExtraTime;
        addTime.GetComponent<TweenColor>().ResetToBeginning();
        addTime.GetComponent<TweenColor>().PlayForward();
        addTime.GetComponent<TweenPosition>().ResetToBeginning();
        addTime.GetComponent<TweenPosition>().PlayForward();
        addTime.GetComponent<TweenScale>().ResetToBeginning();
        addTime.GetComponent<TweenScale>().PlayForward();
    }

    /// <summary>
    /// Slides the near banner in without rewinding it, flashes the alert once and deactivates the
    /// alert after its colour tween duration.
    /// </summary>
    void bossNearHandler(object sender, EventArgs e)
    {
        eventNear.SetActive(true);
        eventNear.GetComponent<TweenPosition>().PlayForward();

        eventNearAlert.gameObject.SetActive(true);
        eventNearAlert.GetComponent<TweenColor>().ResetToBeginning();
        eventNearAlert.GetComponent<TweenColor>().PlayForward();
        StartCoroutine(delayDeactivate(eventNearAlert.gameObject, eventNearAlert.GetComponent<TweenColor>().duration));
    }

    /// <summary>
    /// Turns on and restarts the centre signal and both side alerts; they stay on until
    /// bossReadyHandler or the next race start hides them.
    /// </summary>
    void bossPrepareHandler(object sender, EventArgs e)
    {
        eventAlertSignal.gameObject.SetActive(true);
        eventAlertSignal.GetComponent<TweenColor>().ResetToBeginning();
        eventAlertSignal.GetComponent<TweenColor>().PlayForward();
        eventAlertSignal.GetComponent<TweenScale>().ResetToBeginning();
        eventAlertSignal.GetComponent<TweenScale>().PlayForward();

        eventAlertRight.gameObject.SetActive(true);
        eventAlertRight.GetComponent<TweenColor>().ResetToBeginning();
        eventAlertRight.GetComponent<TweenColor>().PlayForward();

        eventAlertLeft.gameObject.SetActive(true);
        eventAlertLeft.GetComponent<TweenColor>().ResetToBeginning();
        eventAlertLeft.GetComponent<TweenColor>().PlayForward();
    }

    /// <summary>
    /// At boss start the boss timer slides in, the near banner plays in reverse and is deactivated
    /// after its tween duration, the warnings are hidden, and the regular HUD groups slide out by
    /// reversing their tweens.
    /// </summary>
    void bossReadyHandler(object sender, EventArgs e)
    {
        groupBossTime.SetActive(true);
        groupBossTime.GetComponent<TweenPosition>().PlayForward();

        eventNear.GetComponent<TweenPosition>().PlayReverse();
        StartCoroutine(delayDeactivate(eventNear.gameObject, eventNear.GetComponent<TweenPosition>().duration));

        eventAlertSignal.gameObject.SetActive(false);
        eventAlertRight.gameObject.SetActive(false);
        eventAlertLeft.gameObject.SetActive(false);

		groupTime.GetComponent<TweenPosition>().PlayReverse();
		groupTurbos.GetComponent<TweenPosition>().PlayReverse();
		groupDistance.GetComponent<TweenPosition>().PlayReverse();
    }

    /// <summary>
    /// Waits delay seconds of scaled time, then deactivates go.
    /// </summary>
    IEnumerator delayDeactivate(GameObject go, float delay)
    {
        yield return new WaitForSeconds(delay);
        go.SetActive(false);
    }

    /// <summary>
    /// Success shows the defeated label and flashes the reward, otherwise the escaped label; both
    /// force a 3 second colour duration before replaying. The boss timer then slides out and is
    /// deactivated after its duration, and the regular HUD groups slide back in.
    /// </summary>
    void endBossHandler(object sender, EndBossEventArgs e)
    {
        if (e.Success)
        {
            bossDefeated.text = "BOSS DEFEATED";
            bossDefeated.GetComponent<TweenColor>().duration = 3;
            bossDefeated.GetComponent<TweenColor>().ResetToBeginning();
            bossDefeated.GetComponent<TweenColor>().PlayForward();
            bossDefeated.GetComponent<TweenPosition>().ResetToBeginning();
            bossDefeated.GetComponent<TweenPosition>().PlayForward();
            bossDefeated.GetComponent<TweenScale>().ResetToBeginning();
            bossDefeated.GetComponent<TweenScale>().PlayForward();

            // Enables the TweenColor on the reward label itself, then restarts the first
            // TweenColor found on it or its children.
            bossReward.GetComponent<TweenColor>().enabled = true;
            bossReward.GetComponentInChildren<TweenColor>().ResetToBeginning();
            bossReward.GetComponentInChildren<TweenColor>().PlayForward();
        }
        else
        {
            bossScaped.text = "BOSS ESCAPED";
            bossScaped.GetComponent<TweenColor>().duration = 3;
            bossScaped.GetComponent<TweenColor>().ResetToBeginning();
            bossScaped.GetComponent<TweenColor>().PlayForward();
            bossScaped.GetComponent<TweenPosition>().ResetToBeginning();
            bossScaped.GetComponent<TweenPosition>().PlayForward();
            bossScaped.GetComponent<TweenScale>().ResetToBeginning();
            bossScaped.GetComponent<TweenScale>().PlayForward();
        }
        groupBossTime.GetComponent<TweenPosition>().PlayReverse();
        StartCoroutine(delayDeactivate(groupBossTime, groupBossTime.GetComponent<TweenPosition>().duration));

		groupTime.GetComponent<TweenPosition>().PlayForward();
		groupTurbos.GetComponent<TweenPosition>().PlayForward();
		groupDistance.GetComponent<TweenPosition>().PlayForward();
    }

	/// <summary>
	/// Resuming shows a countdown from 2 before GO!.
	/// </summary>
	void unSuspendHandler(object sender, EventArgs e)
	{
		StartCoroutine (cowntDownUI (2.0F));
	}

    /// <summary>
    /// Opens gameplay, which hides every other panel, and clears the turbo bar, boss warnings and
    /// boss timer left from an earlier race.
    /// </summary>
    void startRaceHandler(object sender, StartRaceEventArgs e)
    {
		OpenPanelGameplay();
		turboBar.gameObject.SetActive(false);

        eventAlertSignal.gameObject.SetActive(false);
        eventAlertRight.gameObject.SetActive(false);
        eventAlertLeft.gameObject.SetActive(false);

        eventNearAlert.gameObject.SetActive(false);
        eventNear.gameObject.SetActive(false);
        groupBossTime.SetActive(false);
	}

    /// <summary>
    /// groupTurbos must carry a UITurbos component.
    /// </summary>
    void endRaceHandler(object sender, EventArgs e)
    {
        groupTurbos.GetComponent<UITurbos>().Reset();
        turboBar.gameObject.SetActive(false);
    }

    void deadEndHandler(object sender, EventArgs e)
    {
        OpenPanelScore();
    }

    /// <summary>
    /// Stores the countdown, then opens the save-me panel 0.3 s later.
    /// </summary>
    void raceDeadHandler(object sender, RaceDeadEventArgs e)
	{
        deadDuration = e.CowntDown;
		StartCoroutine (OpenPanelSaveMeDelayed());
	}

    void selectToPlayHandler(object sender, SelectToPlayEventArgs e)
    {
        StartCoroutine(fade(e.WaitTime));
    }

    void loadingHandler(object sender, LoadingEventArgs e)
    {
        loading += e.Progress / 2;
    }

    void enableTurboHandler(object sender, EventArgs e)
    {
        turboBar.SetActive(true);
        groupCombo.SetActive(false);
    }

    void disableTurboHandler(object sender, EventArgs e)
    {
        turboBar.SetActive(false);
    }
		
    /// <summary>
    /// Only stores the step; the interface changes when a state event arrives.
    /// </summary>
    void startTutorialStepHandler(object sender, StartTutorialStepEventArgs e)
    {
        tutorialStep = e.Step;
    }

    void startTutorialStateHandler(object sender, StartTutorialStateEventArgs e)
    {
        setTutorialUI(tutorialStep, e.State);
    }

    void endTutorialHandler(object sender, EventArgs e)
    {
        endTutorialUI();
    }

    void tutorialCowntDownHandler(object sender, TutorialCowntDownEventArgs e)
    {
        StartCoroutine(cowntDownUI(e.CowntDown));
    }


    /// <summary>
    /// Left or Right restarts every scale and colour tween on that side's arrows; any other action
    /// does nothing.
    /// </summary>
    void playerInputKeyHandler(object sender, PlayerInputKeyEventArgs e)
    {
        if (e.InputAction == InputAction.Left)
        {
            for (int i = 0; i < leftArrowsTweenScale.Length; i++)
            {
                leftArrowsTweenScale[i].ResetToBeginning();
                leftArrowsTweenScale[i].PlayForward();
            }

            for (int i = 0; i < leftArrowsTweenColor.Length; i++)
            {
                leftArrowsTweenColor[i].ResetToBeginning();
                leftArrowsTweenColor[i].PlayForward();
            }
        }
        else if (e.InputAction == InputAction.Right)
        {
            for (int i = 0; i < rightArrowsTweenScale.Length; i++)
            {
                rightArrowsTweenScale[i].ResetToBeginning();
                rightArrowsTweenScale[i].PlayForward();
            }

            for (int i = 0; i < rightArrowsTweenColor.Length; i++)
            {
                rightArrowsTweenColor[i].ResetToBeginning();
                rightArrowsTweenColor[i].PlayForward();
            }
        }
    }

    /// <summary>
    /// Re-enables the lock scale tween that onFocusPlayerHandler disabled, plays it with the shine,
    /// and checks the unlock-all button one frame later.
    /// </summary>
    void unlockPlayerHandler(object sender, UnlockPlayerEventArgs e)
    {
        StartCoroutine(updateBttUnlockAll());

		iconLock.GetComponent<TweenScale>().enabled = true;
		iconLock.GetComponent<TweenScale>().ResetToBeginning();
		iconLock.GetComponent<TweenScale>().PlayForward();

        iconLockShinning.SetActive(true);
        iconLockShinning.GetComponent<TweenScale>().ResetToBeginning();
        iconLockShinning.GetComponent<TweenScale>().PlayForward();

    }

    /// <summary>
    /// Hides the unlock-all button once every player is bought; otherwise leaves it as it is.
    /// </summary>
    IEnumerator updateBttUnlockAll()
    {
        yield return 0; // database needs a frame to be updated

		if(Database.AllPlayersBought())
			bttUnlockAll.SetActive(false);
    }

    void unlockAllHandler(object sender, EventArgs e)
    {
        iconLock.SetActive(false);
        bttUnlockAll.SetActive(false);
    }

    void noAdsHandler(object sender, EventArgs e)
    {
        bttNoAds.SetActive(false);
    }

    /// <summary>
    /// Reverses unlockAllHandler: the lock icon and the unlock-all button come back.
    /// </summary>
    void refundUnlockAllHandler(object sender, EventArgs e)
    {
        iconLock.SetActive(true);
        bttUnlockAll.SetActive(true);
    }

    void refundNoAdsHandler(object sender, EventArgs e)
    {
        bttNoAds.SetActive(true);
    }
    
    #endregion

    /// <summary>
    /// Called only from Awake; every panel stays active until OpenPanelSelect hides them.
    /// </summary>
    void showAllPanels() {
		panelLoad.SetActive(true);
		panelSelect.SetActive(true);
		panelOptions.SetActive(true);
		panelGameplay.SetActive(true);
		panelScore.SetActive(true);
		panelSaveMe.SetActive(true);

		panelXP.SetActive(true);
		panelLevelUpXP.SetActive(true);
	}

	/// <summary>
	/// Used by OpenPanelSelect and OpenPanelGameplay before they show their own panel.
	/// </summary>
	void hideAllPanels() {
		panelLoad.SetActive(false);
		panelSelect.SetActive (false);
		panelOptions.SetActive (false);
		panelGameplay.SetActive (false);
		panelScore.SetActive (false);
		panelSaveMe.SetActive (false);

		panelXP.SetActive(false);
		panelLevelUpXP.SetActive(false);
	}

	/// <summary>
	/// Turns on the gift, promotion and social buttons, places them and the option buttons at fixed
	/// x positions while keeping each y and z, hides the restore button and sets anchor ratios on
	/// the options and XP backgrounds.
	/// </summary>
	void initPlatform() {
        iconGiftGoogle.SetActive(true);
		bttCrossPromotion.SetActive(true);
		bttGift.SetActive(true);
		bttFacebook.SetActive(true);
        bttFacebook.transform.localPosition = new Vector3(-286F, bttFacebook.transform.localPosition.y, bttFacebook.transform.localPosition.z);
		bttTwitter.SetActive(true);
        bttTwitter.transform.localPosition = new Vector3(-101.9F, bttTwitter.transform.localPosition.y, bttTwitter.transform.localPosition.z);
		bttGoogle.SetActive(true);
        bttGoogle.transform.localPosition = new Vector3(85.8F, bttGoogle.transform.localPosition.y, bttGoogle.transform.localPosition.z);

        bttRestore.SetActive(false);

		bttSound.transform.localPosition = new Vector3(-268F, bttSound.transform.localPosition.y, bttSound.transform.localPosition.z);
        bttLeaderboard.transform.localPosition = new Vector3(-84.4F, bttLeaderboard.transform.localPosition.y, bttLeaderboard.transform.localPosition.z);
        bttRateUs.transform.localPosition = new Vector3(102.6F, bttRateUs.transform.localPosition.y, bttRateUs.transform.localPosition.z);

		backOptions.GetComponent<UISprite> ().rightAnchor.Set (0.6f, 0);
        backXP.GetComponent<UISprite>().leftAnchor.Set(0.3016804F, 0);
        backXP.GetComponent<UISprite>().rightAnchor.Set(0.5541227F, 0);
    }

    /// <summary>
    /// Gives the shadows and the score and lock backgrounds the RGB of backResults with the day or
    /// night alpha. By day backResults gets the day alpha, at night it gets 1; any other daytime
    /// value leaves the colours as authored. Example: at night with the default fields, the shadows
    /// get alpha 0.7.
    /// </summary>
    void initDaytime()
    {
        if (CoreConfig.Instance.gameDaytime == GameDaytime.Day)
        {
            for (int i = 0; i < shadows.Length; i++)
            {
                // Only the RGB of backResults is read here, so changing its alpha afterwards does
                // not affect these colours.
                shadows[i].GetComponent<UITexture>().color = new Color(backResults.color.r, backResults.color.g, backResults.color.b, alphaUIShadowDay);
            }
            backScore.GetComponent<UITexture>().color = new Color(backResults.color.r, backResults.color.g, backResults.color.b, alphaUIShadowDay);
            backLock.GetComponent<UITexture>().color = new Color(backResults.color.r, backResults.color.g, backResults.color.b, alphaUIShadowDay);

            backResults.color = new Color(backResults.color.r, backResults.color.g, backResults.color.b, alphaUIShadowDay);
        }
        else if (CoreConfig.Instance.gameDaytime == GameDaytime.Night)
        {
            for (int i = 0; i < shadows.Length; i++)
            {
                shadows[i].GetComponent<UITexture>().color = new Color(backResults.color.r, backResults.color.g, backResults.color.b, alphaUIShadowNight);
            }
            backScore.GetComponent<UITexture>().color = new Color(backResults.color.r, backResults.color.g, backResults.color.b, alphaUIShadowNight);
            backLock.GetComponent<UITexture>().color = new Color(backResults.color.r, backResults.color.g, backResults.color.b, alphaUIShadowNight);

            backResults.color = new Color(backResults.color.r, backResults.color.g, backResults.color.b, 1);
        }
    }

    #region Set Panels

	/// <summary>
	/// Logs analytics, hides every panel and the lock icon, shows selection, and hides the
	/// unlock-all and no-ads buttons when already owned. This method only hides them; showing them
	/// again is left to the refund handlers.
	/// </summary>
	public void OpenPanelSelect()
	{
		AlleTro.Bridge.logEventGoogleAnalytics ("MainMenu", "Start",
			Database.IsFirstRaceDone()? "Start" : "Start_ftue");

		hideAllPanels();

        iconLock.SetActive(false);
        panelSelect.SetActive(true);

		if (Database.AllPlayersBought() || Database.LoadUnlockAll())
		{
            
            bttUnlockAll.SetActive(false);
		}

		if (Database.LoadNoAds())
		{
            bttNoAds.SetActive(false);
        }
	}

	public void ClosePanelSelect()
	{
		panelSelect.SetActive(false);
	}

	public bool IsPanelSelect()
	{
		return panelSelect.activeSelf;
	}

	/// <summary>
	/// Opens on top of the current panel without hiding it.
	/// </summary>
	public void OpenPanelOptions()
	{
		AlleTro.Bridge.logScreenGoogleAnalytics ("Options");

		panelOptions.SetActive(true);
	}

	public void ClosePanelOptions()
	{
		panelOptions.SetActive(false);
	}

	public bool IsPanelOptions()
	{
		return panelOptions.activeSelf;
	}

	/// <summary>
	/// Hides every panel, slides the three HUD groups in, then shows gameplay with the tutorial
	/// arrows, hands, countdown and tutorial background off.
	/// </summary>
	public void OpenPanelGameplay()
	{
		AlleTro.Bridge.logScreenGoogleAnalytics ("Gameplay");

		hideAllPanels();

		groupTime.GetComponent<TweenPosition>().PlayForward();
		groupTurbos.GetComponent<TweenPosition>().PlayForward();
		groupDistance.GetComponent<TweenPosition>().PlayForward();

		panelGameplay.SetActive(true);

		leftArrowHighlight.gameObject.SetActive(false);
		rightArrowHighlight.gameObject.SetActive(false);
		leftHand.gameObject.SetActive(false);
		rightHand.gameObject.SetActive(false);
		cowntDown.gameObject.SetActive(false);
		background.SetActive(false);
	}

	public void ClosePanelGameplay()
	{
		panelGameplay.SetActive(false);
	}

	public bool IsPanelGameplay()
	{
		return panelGameplay.activeSelf;
	}

	public IEnumerator OpenPanelSaveMeDelayed(){
		yield return new WaitForSeconds(0.3F);
		OpenPanelSaveMe();
	}

	/// <summary>
	/// Opens on top of gameplay; OpenPanelScore closes both.
	/// </summary>
	public void OpenPanelSaveMe()
	{
		AlleTro.Bridge.logScreenGoogleAnalytics ("SaveMe");

		panelSaveMe.SetActive(true);
	}

	public void ClosePanelSaveMe()
	{
		panelSaveMe.SetActive(false);
	}

	public bool IsPanelSaveMe()
	{
		return panelSaveMe.activeSelf;
	}

	/// <summary>
	/// Like options, the XP and level-up panels open as overlays without hiding others.
	/// </summary>
	public void OpenPanelXP()
	{
		AlleTro.Bridge.logScreenGoogleAnalytics ("XP");

		panelXP.SetActive(true);
	}

	public void ClosePanelXP()
	{
		panelXP.SetActive(false);
	}

	public bool IsPanelXP()
	{
		return panelXP.activeSelf;
	}
	public void OpenPanelLevelUpXP()
	{
		AlleTro.Bridge.logScreenGoogleAnalytics ("LevelUpXP");
		panelLevelUpXP.SetActive(true);
	}
	public void ClosePanelLevelUpXP()
	{
		panelLevelUpXP.SetActive(false);
	}
	public bool IsPanelLevelUpXP()
	{
		return panelLevelUpXP.activeSelf;
	}

	/// <summary>
	/// Closes gameplay and save-me, shows the score panel, shows the new-high-score badge when
	/// TotalMeters is at least the stored high score, and replays the slide-ins and colour tweens.
	/// Example: 1200 meters against a stored 1200 shows the badge, since a tie counts.
	/// </summary>
	public void OpenPanelScore()
	{
		AlleTro.Bridge.logScreenGoogleAnalytics ("Score");

		ClosePanelGameplay();
		ClosePanelSaveMe();

		panelScore.SetActive(true);

		newHighScore.SetActive(GameplayData.TotalMeters >= Database.LoadHighscore() ? true : false);

		playTweenPosition(scoreTweenPos);

		titleTC.ResetToBeginning(); titleTC.PlayForward();
		line1TC.ResetToBeginning();line1TC.PlayForward();
		line2TC.ResetToBeginning(); line2TC.PlayForward();
		line3TC.ResetToBeginning(); line3TC.PlayForward();
	}

	public bool IsPanelScore()
	{
		return panelScore.activeSelf;
	}
	#endregion

	#region private Methods
	/// <summary>
	/// Resets alpha to 0 and shows the sprite, raises alpha by 0.015 per frame while it is below 1
	/// until fadeOutDuration seconds pass, then lowers it by 0.01 per frame until it is 0 or less
	/// and hides the sprite. Example: 1 s at 60 fps is about 60 frames, reaching alpha 0.9, and
	/// fading back then takes about 90 frames whatever fadeOutDuration was.
	/// </summary>
	private IEnumerator fade(float fadeOutDuration) 
	{
		float fadeOutT = Time.time + fadeOutDuration; 
		fadeSprite.color = new Color (fadeSprite.color.r, fadeSprite.color.g, fadeSprite.color.b, 0);	

		fadeSprite.gameObject.SetActive(true);

		while(Time.time < fadeOutT)
		{
            // The check allows one step past 1, so alpha can settle at 1.005 (67 steps of 0.015).
            if (fadeSprite.color.a < 1)
            {
                fadeSprite.color = new Color(fadeSprite.color.r, fadeSprite.color.g, fadeSprite.color.b, fadeSprite.color.a + 0.015f);
            }
			yield return 0;
		}

		while(fadeSprite.color.a > 0)
        {
            fadeSprite.color = new Color(fadeSprite.color.r, fadeSprite.color.g, fadeSprite.color.b, fadeSprite.color.a - 0.01f);
			yield return 0;
        }

		fadeSprite.gameObject.SetActive (false);
	}

	/// <summary>
	/// Hides the coins on every call, then sets arrows, highlights, hands and tutorial background
	/// for the step; Clear hides all guides. RaceStart guides the left side, Right the right side,
	/// both slipstream steps guide both sides, and Turbo shows the turbo group and both arrows
	/// without highlights, hands or background.
	/// </summary>
	void setTutorialUI(Tutorial.TutorialStep step, Tutorial.TutorialState state)
	{
        coins.enabled = false;
        coinsIcon.SetActive(false);

		// RaceStart hides the HUD groups; later steps never show them again except groupTurbos in
		// the Turbo step, and endTutorialUI restores score, high score, distance and time.
		if (step == Tutorial.TutorialStep.RaceStart)
		{
			groupDistance.SetActive(false);
			groupTurbos.SetActive(false);
			score.SetActive(false);
			highScore.SetActive(false);
			groupTime.SetActive(false);

			if(state == Tutorial.TutorialState.Clear)
			{
				leftArrow.SetActive(false);
				rightArrow.SetActive(false);
				leftArrowHighlight.SetActive(false);
				rightArrowHighlight.SetActive(false);
				leftHand.SetActive(false);
				rightHand.SetActive(false);

				background.SetActive(false);
			}
			else
			{
				leftArrow.SetActive(true);
				rightArrow.SetActive(false);
				leftArrowHighlight.SetActive(true);
				rightArrowHighlight.SetActive(false);
				leftHand.SetActive(true);
				rightHand.SetActive(false);

				leftHand.GetComponent<TweenScale>().ResetToBeginning();
				leftHand.GetComponent<TweenScale>().PlayForward();

				leftArrowHighlight.GetComponent<TweenColor>().ResetToBeginning();
				leftArrowHighlight.GetComponent<TweenColor>().PlayForward();

				background.SetActive(true);
			}
		} else if(step == Tutorial.TutorialStep.Right)
		{
			if(state == Tutorial.TutorialState.Clear)
			{
				leftArrow.SetActive(false);
				rightArrow.SetActive(false);
				leftArrowHighlight.SetActive(false);
				rightArrowHighlight.SetActive(false);
				leftHand.SetActive(false);
				rightHand.SetActive(false);
			
				background.SetActive(false);
			}
			else
			{
				leftArrow.SetActive(false);
				rightArrow.SetActive(true);
				leftArrowHighlight.SetActive(false);
				rightArrowHighlight.SetActive(true);
				leftHand.SetActive(false);
				rightHand.SetActive(true);

				rightHand.GetComponent<TweenScale>().ResetToBeginning();
				rightHand.GetComponent<TweenScale>().PlayForward();

				rightArrowHighlight.GetComponent<TweenColor>().ResetToBeginning();
				rightArrowHighlight.GetComponent<TweenColor>().PlayForward();

				background.SetActive(true);
			}
		} else if (step == Tutorial.TutorialStep.SlipStream1 ||
			step == Tutorial.TutorialStep.SlipStream2)
		{
			if(state == Tutorial.TutorialState.Clear)
			{
				leftArrow.SetActive(false);
				rightArrow.SetActive(false);
				leftArrowHighlight.SetActive(false);
				rightArrowHighlight.SetActive(false);
				leftHand.SetActive(false);
				rightHand.SetActive(false);
			
				background.SetActive(false);
			}
			else
			{
				leftArrow.SetActive(true);
				rightArrow.SetActive(true);
				leftArrowHighlight.SetActive(true);
				rightArrowHighlight.SetActive(true);
				leftHand.SetActive(true);
				rightHand.SetActive(true);

				leftHand.GetComponent<TweenScale>().ResetToBeginning();
				leftHand.GetComponent<TweenScale>().PlayForward();

				rightHand.GetComponent<TweenScale>().ResetToBeginning();
				rightHand.GetComponent<TweenScale>().PlayForward();

				leftArrowHighlight.GetComponent<TweenColor>().ResetToBeginning();
				leftArrowHighlight.GetComponent<TweenColor>().PlayForward();

				rightArrowHighlight.GetComponent<TweenColor>().ResetToBeginning();
				rightArrowHighlight.GetComponent<TweenColor>().PlayForward();

				background.SetActive(true);
			}
		} else if (step == Tutorial.TutorialStep.Turbo)
		{
			groupTurbos.SetActive(true);

			if(state == Tutorial.TutorialState.Clear)
			{
				leftArrow.SetActive(false);
				rightArrow.SetActive(false);
				leftArrowHighlight.SetActive(false);
				rightArrowHighlight.SetActive(false);
				leftHand.SetActive(false);
				rightHand.SetActive(false);
			
				background.SetActive(false);
			}
			else
			{
				leftArrow.SetActive(true);
				rightArrow.SetActive(true);
				leftArrowHighlight.SetActive(false);
				rightArrowHighlight.SetActive(false);
				leftHand.SetActive(false);
				rightHand.SetActive(false);

				background.SetActive(false);
			}
        }
	}

    /// <summary>
    /// Shows again what setTutorialUI hid during the tutorial.
    /// </summary>
    void endTutorialUI()
    {
        score.SetActive(true);
        highScore.SetActive(true);
        groupDistance.SetActive(true);
        groupTime.SetActive(true);

        coins.enabled = true;
        coinsIcon.SetActive(true);
    }

	/// <summary>
	/// Waits a frame, shows count and pulses the label, then each second decrements, updates the
	/// text and pulses again until count is 0 or less, then shows GO! for one more second and
	/// hides. Example: count 3 shows 3, 2, 1, then 0 is replaced by GO! in the same frame, about 4
	/// s in all; 2.5 shows 2.5, 1.5 and 0.5 before GO!.
	/// </summary>
	IEnumerator cowntDownUI(float count)
	{
        yield return 0;
        UILabel label = cowntDown.GetComponent<UILabel>();
        TweenScale tween = cowntDown.GetComponent<TweenScale>();

		label.text = count.ToString();
		cowntDown.SetActive(true);

		tween.ResetToBeginning();
		tween.PlayForward();

		while(count > 0)
		{
			yield return new WaitForSeconds(1.0F);
			count--;
			label.text = count.ToString();

			tween.ResetToBeginning();
			tween.PlayForward();
		}

		label.text = "GO!";
		tween.ResetToBeginning();
		tween.PlayForward();

		yield return new WaitForSeconds (1.0F);
		cowntDown.SetActive(false);
	}
		
	/// <summary>
	/// Rewinds and plays each tween in order; an empty array does nothing.
	/// </summary>
	void playTweenPosition(TweenPosition[] tweens)
	{
		for(int i = 0; i < tweens.Length; i++)
		{
			tweens[i].ResetToBeginning();
			tweens[i].PlayForward();
		}
	}

    void playTweenScales(TweenScale[] tweens)
    {
        for (int i = 0; i < tweens.Length; i++)
        {
            tweens[i].ResetToBeginning();
            tweens[i].PlayForward();
        }
    }
		
	/// <summary>
	/// Keeps the score tweens from running until initTweens rebases and enables them.
	/// </summary>
	void disableTweens()
	{
		for(int i = 0; i < scoreTweenPos.Length; i++)
		{
			scoreTweenPos[i].enabled = false;
		}
	}

	/// <summary>
	/// Rebases every position tween onto the current local positions. Score entries and HUD groups
	/// use the given GameObject's position and are enabled; the floating labels use their own
	/// transform and keep their enabled state; the near banner and boss timer use
	/// initBossTimeTween.
	/// </summary>
	void initTweens()
	{
		for(int i = 0; i < scoreTweenPos.Length; i++)
		{
			initTweenToCustom(scoreTweenPos[i].gameObject, scoreTweenPos[i]);
		}

		initTweenTo(addScoreTweenPos);
		initTweenTo(addTimeTweenPos);

		initTweenTo(bossDefeatedTweenPos);
		initTweenTo(bossScapedTweenPos);

		initTweenToCustom(groupTime, groupTimeTweenPos);
		initTweenToCustom(groupTurbos, groupTurbosTweenPos);
		initTweenToCustom(groupDistance, groupDistanceTweenPos);

		initBossTimeTween(eventNear, bossNearTweenPos);
		initBossTimeTween(groupBossTime, groupBossTimeTweenPos);
	}

	/// <summary>
	/// Moves from to the current position and shifts to by the same amount, keeping to minus from.
	/// Example: from (0,0,0), to (0,100,0) at position (20,50,0) gives from (20,50,0), to
	/// (20,150,0).
	/// </summary>
	void initTweenFrom(TweenPosition tween)
	{
		Vector3 diff = tween.from;
		tween.from = tween.transform.localPosition;
		tween.to = tween.to + tween.from - diff;
	}

	/// <summary>
	/// Moves to to the current position and shifts from by the same amount. Example: from
	/// (0,-100,0), to (0,0,0) at position (50,200,0) gives to (50,200,0), from (50,100,0). Does not
	/// change enabled.
	/// </summary>
	void initTweenTo(TweenPosition tween)
	{
		Vector3 diff = tween.to;
		tween.to = tween.transform.localPosition;
		tween.from = tween.from + tween.to - diff;
	}

	/// <summary>
	/// Like initTweenFrom, but reads the position from go and enables the tween.
	/// </summary>
	void initTweenFromCustom(GameObject go, TweenPosition tween)
	{
		Vector3 diff = tween.from;
		tween.from = go.transform.localPosition;
		tween.to = tween.to + tween.from - diff;
		tween.enabled = true;
	}

	/// <summary>
	/// Like initTweenTo, but reads the position from go and enables the tween.
	/// </summary>
	void initTweenToCustom(GameObject go, TweenPosition tween)
	{
		Vector3 diff = tween.to;
		tween.to = go.transform.localPosition;
		tween.from = tween.from + tween.to - diff;
		tween.enabled = true;
	}

	/// <summary>
	/// Reads the authored from as an offset: from becomes the current position and to is that
	/// position plus the offset; the authored to is discarded. Example: from (0,300,0) at position
	/// (10,-50,0) gives from (10,-50,0), to (10,250,0).
	/// </summary>
	void initBossTimeTween(GameObject go, TweenPosition tween)
	{
		Vector3 diff = tween.from;
		tween.from = go.transform.localPosition;
		tween.to = tween.from + diff;
		tween.enabled = true;
	}

    /// <summary>
    /// Registers the platform event, subscribes checkPackageInstalled and asks about each of the
    /// three packages; the answers arrive through checkPackageInstalled.
    /// </summary>
    void enableSocialNetworks()
    {
        AlleTro.Bridge.addEventListener("PACKAGE_INSTALLED");
        AlleTro.Bridge.OnPackageInstalled += checkPackageInstalled;
        AlleTro.Bridge.CheckIsPackageInstalled(facebookPackage);
        AlleTro.Bridge.CheckIsPackageInstalled(twitterPackage);
        AlleTro.Bridge.CheckIsPackageInstalled(googlePlusPackage);
    }

    /// <summary>
    /// Stores the result for a matching package name; any other name is ignored.
    /// </summary>
    void checkPackageInstalled(string packageName, bool result)
    {
        if(packageName == facebookPackage)
        {
            facebookInstalled = result;
        }
        else if(packageName == twitterPackage)
        {
            twitterInstalled = result;
        }
        else if(packageName == googlePlusPackage)
        {
            googleInstalled = result;
        }
    }

	/// <summary>
	/// Shows the purchase overlay and wait clock and hides rate-us; FinishPurchase undoes exactly
	/// these three changes, so each call needs a matching FinishPurchase.
	/// </summary>
	public void InitPurchase()
	{
		purchaseBackground.SetActive (true);
		purchaseWaitClock.SetActive (true);
		bttRateUs.SetActive (false);
	}

	public void FinishPurchase()
	{
		purchaseBackground.SetActive (false);
		purchaseWaitClock.SetActive (false);
		bttRateUs.SetActive (true);
	}
	#endregion
}
