/*
 * Plays, stops and fades the game's audio sources in response to EventManager events, subscribing
 * when the component is enabled in play mode and unsubscribing when it is disabled. The engine
 * loops (idle, slipstream, turbo, front hit) are kept mutually exclusive: playExclusive stops all
 * of them before starting one. Delayed coroutines re-check raceTimeOut and the last player-hit
 * time, so a late start cannot override a newer state. Every sound is started through play, which
 * checks for null and for the saved sound setting, while AudioListener.pause mutes everything at
 * once. Score sounds run as tracked coroutines so the end of the race can cancel them.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

// To have the script active also in edit mode
[ExecuteInEditMode()]
public class SoundManager : MonoBehaviour
{
    // Assign the AudioSource component in the inspector
    public AudioSource startRace;
    public AudioSource bttStartRace;
    public AudioSource idle;
    public AudioSource endRace;
    public AudioSource startSlipsteam;
    public AudioSource idleSlipsteam;
    public AudioSource startTurbo;
    public AudioSource idleTurbo;
    public AudioSource idleTurbo2;
    public AudioSource endTurbo;
    public AudioSource hitFront;
    public AudioSource hitSide;
    public AudioSource hitPlayerFront;
    /// <summary>
    /// A pool of sources, so several explosions can sound at once; playClon picks which one to use.
    /// </summary>
    public AudioSource[] explosion;
    public AudioSource music;
    public AudioSource checkpoint;
    public AudioSource item;
    public AudioSource coin;
    public AudioSource countDown;
    public AudioSource score;
    public AudioSource buy;
    public AudioSource combo;
    /// <summary>
    /// The five result texts are scheduled one after another by deadTimeExceededHandler.
    /// </summary>
    public AudioSource resultText1;
    public AudioSource resultText2;
    public AudioSource resultText3;
    public AudioSource resultText4;
    public AudioSource resultText5;
    public AudioSource saveMe;
    public AudioSource rampStart;
    public AudioSource rampIdle;
    public AudioSource rampEnd;

    /// <summary>
    /// Volume of idle as set in the inspector, captured on enable; fades ramp idle back up to this
    /// value instead of to whatever volume an earlier fade left.
    /// </summary>
    private float idleVolume;
    /// <summary>
    /// Pitch applied to music while turbo is active; disableTurboHandler resets it to 1.
    /// </summary>
    private float pitchInTurbo = 1.2f;
    /// <summary>
    /// Set by RaceTimeOut and cleared by StartRace, AbortRaceTimeOut and SaveMe; while it is set,
    /// delayed engine sounds, hit sounds and the turbo end sound are suppressed.
    /// </summary>
    private bool raceTimeOut;
    /// <summary>
    /// Handles of the score coroutines started by deadTimeExceededHandler, kept so that
    /// endRaceHandler can stop the ones still pending.
    /// </summary>
    private List<Coroutine> scoreCoroutines = new List<Coroutine>();
    /// <summary>
    /// Source and time of the last opponent side hit, used to drop repeat hits from the same
    /// opponent within 0.1 s.
    /// </summary>
    private Transform hitTransform;
    private float opponentHitTime;
    /// <summary>
    /// Time.time of the last front player hit or evil reductive; isPlayerHit and the delayed
    /// coroutines compare against it.
    /// </summary>
    private float playerHitTime;
    /// <summary>
    /// Sum of the Progress values from Loading events; purchase sounds play only once it reaches 1.
    /// For example, events of 0.5 and 0.5 give 1.0. Nothing here resets it.
    /// </summary>
    private float loading;

    void OnEnable()
    {
        // The class also runs in edit mode, so this guard keeps subscriptions and audio changes
        // out of the editor.
        if (Application.isPlaying)
        {
            AddListeners();
            // This has to run before any fade, because the fades use idleVolume as their target.
            initVolumes();
            // Applies the saved sound setting right away, either muting the listener or unmuting
            // it and starting the music.
            updateAudioListener();
        }
    }

    void OnDisable()
    {
        if (Application.isPlaying)
        {
            // Mirrors AddListeners one for one, so the handlers stop firing once this component is
            // disabled.
            RemoveListeners();
        }
    }

    /* Init all volumes all at once since when we do play/stop sometimes audio component
     * is null at start (nobody plays in game). In that case, a run of this function in
     * the play moment is not enough since values are stored in audio components which we
     * don't have...
     */
    private void initVolumes()
    {
        // If idle is unassigned, idleVolume stays 0; the fades exit early on a null source, so
        // that value is never used.
        if (idle != null)
        {
            idleVolume = idle.volume;
        }
    }

    /// <summary>
    /// The good-reductive events reuse the slipstream handlers, so both share the same sounds. Each
    /// subscription here needs a matching removal in RemoveListeners.
    /// </summary>
    private void AddListeners()
    {
        EventManager.SelectToPlay += selectToPlayHandler;
        EventManager.StartRace += startRaceHandler;
        EventManager.EndRace += endRaceHandler;
        EventManager.RaceTimeOut += raceTimeOutHandler;
        EventManager.AbortRaceTimeOut += abortRaceTimeOutHandler;
        EventManager.SaveMe += saveMeHandler;
        EventManager.EnableSlipSteam += enableSlipsteamHandler;
        EventManager.DisableSlipSteam += disableSlipsteamHandler;
        EventManager.EnableGoodReductive += enableSlipsteamHandler;
        EventManager.DisableGoodReductive += disableSlipsteamHandler;
        EventManager.EnableEvilReductive += takeEvilReductiveHandler;
        EventManager.EnableTurbo += enableTurboHandler;
        EventManager.DisableTurbo += disableTurboHandler;
        EventManager.PlayerHit += playerHitHandler;
        EventManager.OpponentHit += opponentHitHandler;
        EventManager.OpponentExplosion += opponentExplosionHandler;
        EventManager.SwitchSound += switchSoundHandler;
        EventManager.CheckpointCrossing += checkpointCrossingHandler;
        EventManager.TakeTurbo += takeTurboHandler;
        EventManager.TakeCoin += takeCoinHandler;
        EventManager.TutorialCowntDown += tutorialCowntDownHandler;
        EventManager.RaceDead += raceDeadHandler;
        EventManager.EndScoreCounting += endScoreCountingHandler;
        EventManager.DeadEnd += deadTimeExceededHandler;
        EventManager.UnSuspend += unSuspendHandler;
        EventManager.UnlockPlayer += unlockPlayerHandler;
        EventManager.UnlockAll += unlockAllHandler;
        EventManager.NoAds += noAdsHandler;
        EventManager.Loading += loadingHandler;
        EventManager.AddCombo += addComboHandler;
        EventManager.PauseAudioListener += pauseAudioListenerHandler;
        EventManager.UnpauseAudioListener += unpauseAudioListenerHandler;
        EventManager.RampStart += rampStartHandler;
        EventManager.RampEnd += rampEndHandler;
    }

    private void RemoveListeners()
    {
        EventManager.SelectToPlay -= selectToPlayHandler;
        EventManager.StartRace -= startRaceHandler;
        EventManager.EndRace -= endRaceHandler;
        EventManager.RaceTimeOut -= raceTimeOutHandler;
        EventManager.AbortRaceTimeOut -= abortRaceTimeOutHandler;
        EventManager.SaveMe -= saveMeHandler;
        EventManager.EnableSlipSteam -= enableSlipsteamHandler;
        EventManager.DisableSlipSteam -= disableSlipsteamHandler;
        EventManager.EnableGoodReductive -= enableSlipsteamHandler;
        EventManager.DisableGoodReductive -= disableSlipsteamHandler;
        EventManager.EnableEvilReductive -= takeEvilReductiveHandler;
        EventManager.EnableTurbo -= enableTurboHandler;
        EventManager.DisableTurbo -= disableTurboHandler;
        EventManager.PlayerHit -= playerHitHandler;
        EventManager.OpponentHit -= opponentHitHandler;
        EventManager.OpponentExplosion -= opponentExplosionHandler;
        EventManager.SwitchSound -= switchSoundHandler;
        EventManager.CheckpointCrossing -= checkpointCrossingHandler;
        EventManager.TakeTurbo -= takeTurboHandler;
        EventManager.TakeCoin -= takeCoinHandler;
        EventManager.TutorialCowntDown -= tutorialCowntDownHandler;
        EventManager.RaceDead -= raceDeadHandler;
        EventManager.EndScoreCounting -= endScoreCountingHandler;
        EventManager.DeadEnd -= deadTimeExceededHandler;
        EventManager.UnSuspend -= unSuspendHandler;
        EventManager.UnlockPlayer -= unlockPlayerHandler;
        EventManager.UnlockAll -= unlockAllHandler;
        EventManager.NoAds -= noAdsHandler;
        EventManager.Loading -= loadingHandler;
        EventManager.AddCombo -= addComboHandler;
        EventManager.PauseAudioListener -= pauseAudioListenerHandler;
        EventManager.UnpauseAudioListener -= unpauseAudioListenerHandler;
        EventManager.RampStart -= rampStartHandler;
        EventManager.RampEnd -= rampEndHandler;
    }

    
    private void updateAudioListener()
    {
        // Database.LoadSound is the persisted sound toggle and decides whether the global listener
        // is paused.
        if (Database.LoadSound())
        {
            unpauseAudioListener();
        } else
        {
            pauseAudioListener();
        }
    }

    private void pauseAudioListener()
    {
        AudioListener.pause = true;
    }

    private void unpauseAudioListener()
    {
        AudioListener.pause = false;
        // Restarting the music here means that turning sound back on starts the track from its
        // beginning.
        play(music);
    }

    // When a PauseAudioListener event is trigger by the tutorial, we pause the audio listener
    private void pauseAudioListenerHandler(object sender, System.EventArgs e)
    {
        pauseAudioListener();
    }

    // When an UnpauseAudioListener event is trigger by the tutorial, we unpause the audio listener
    private void unpauseAudioListenerHandler(object sender, System.EventArgs e)
    {
        unpauseAudioListener();
    }

    private void loadingHandler(object sender, LoadingEventArgs e) {
        // Progress is added to the total rather than assigned.
        loading += e.Progress;
    }

    private void unlockPlayerHandler(object sender, UnlockPlayerEventArgs e)
    {
        if (loading >= 1)
        {
            play(buy);
        }
    }

    private void unlockAllHandler(object sender, System.EventArgs e)
    {
        if (loading >= 1)
        {
            play(buy);
        }
    }

    private void noAdsHandler(object sender, System.EventArgs e)
    {
        if (loading >= 1)
        {
            play(buy);
        }
    }

    private void switchSoundHandler(object sender, System.EventArgs e)
    {
        // Flips the stored setting and writes it to disk before applying it, so the choice
        // survives a restart.
        Database.SaveSound(!Database.LoadSound());
        Database.SaveToDisk();
        updateAudioListener();
    }

    private void unSuspendHandler(object sender, System.EventArgs e)
    {
        play(countDown);
    }

    private void selectToPlayHandler(object sender, SelectToPlayEventArgs e)
    {
        // start race come immediatamente (per evitare latenza)
        play(startRace);
        // Both start sounds play right away. Idle then fades from 0 to idleVolume after 2 s, over
        // 80 frames, because each fade step yields one frame.
        play(bttStartRace);
        StartCoroutine(fadeInDelayed(idle, idleVolume, 2.0f, 80));
    }

    private void startRaceHandler(object sender, StartRaceEventArgs e)
    {
        // A new race clears any timeout left over from the previous one.
        raceTimeOut = false;        
    }

    // Finito il tempo sicuramente è stata già triggerata raceTimeOut
    private void endRaceHandler(object sender, System.EventArgs e)
    {
        // Stops the score and result sounds and all engine and hit effects, then cancels the
        // pending score coroutines so that none of them starts after the race has ended.
        stop(score);
        stop(resultText1);
        stop(resultText2);
        stop(resultText3);
        stop(resultText4);
        stop(resultText5);
        stopGameplayEffects();
        for (int i = 0; i < scoreCoroutines.Count; i++)
        {
            StopCoroutine(scoreCoroutines[i]);
        }
        // Clearing after stopping keeps the list from growing across races.
        scoreCoroutines.Clear();
    }

    private void deadTimeExceededHandler(object sender, System.EventArgs e)
    {
        stop(saveMe);
        // Delays in seconds: score at 40/200 = 0.2, then the result texts at 0.3, 0.5, 0.7, 0.9
        // and 1.1. The float cast avoids integer division, which would give 0 for the first five
        // delays and 1 for the last.
        scoreCoroutines.Add(StartCoroutine(playDelayedScore(score, (float)40 / 200)));
        scoreCoroutines.Add(StartCoroutine(playDelayedScore(resultText1, (float)60 / 200)));
        scoreCoroutines.Add(StartCoroutine(playDelayedScore(resultText2, (float)100 / 200)));
        scoreCoroutines.Add(StartCoroutine(playDelayedScore(resultText3, (float)140 / 200)));
        scoreCoroutines.Add(StartCoroutine(playDelayedScore(resultText4, (float)180 / 200)));
        scoreCoroutines.Add(StartCoroutine(playDelayedScore(resultText5, (float)220 / 200)));
    }

    private void raceTimeOutHandler(object sender, System.EventArgs e)
    {
        // playExclusive stops every engine loop before endRace starts, and the flag then blocks
        // any delayed restarts.
        playExclusive(endRace);
        raceTimeOut = true;
    }

    private void raceDeadHandler(object sender, System.EventArgs e)
    {
        play(saveMe);
    }

    private void abortRaceTimeOutHandler(object sender, System.EventArgs e)
    {
        // Cancelling the timeout resumes the idle loop immediately, stopping endRace.
        playExclusive(idle);
        raceTimeOut = false;
    }

    private void saveMeHandler(object sender, System.EventArgs e)
    {
        stop(saveMe);
        // Continuing after the save prompt brings idle back in gradually over 40 frames, rather
        // than abruptly.
        StartCoroutine(fadeIn(idle, idleVolume));
        raceTimeOut = false;
    }

    private void endScoreCountingHandler(object sender, System.EventArgs e)
    {
        stop(score);
    }

    private void tutorialCowntDownHandler(object sender, TutorialCowntDownEventArgs e)
    {
        play(countDown);
    }

    // Turbo o player hit triggerano lo spegnimento di idle e dell'idle slip stream. 
    // L'accensione di entrambi viene fatta da qui perchè il dinamismo degli eventi fa si che 
    // le accensioni vengano rese tra loro in conflitto
    private void enableSlipsteamHandler(object sender, System.EventArgs e)
    {
        play(startSlipsteam);
        playExclusive(idleSlipsteam);
    }

    private void disableSlipsteamHandler(object sender, System.EventArgs e)
    {
        // Idle resumes only with no timeout, no turbo and no player hit within the last 0.1 s.
        // Otherwise only the slipstream loop stops, leaving the turbo or hit sound in charge.
        if (!raceTimeOut && !GameplayData.IsTurboEnabled && !isPlayerHit())
        {
            playExclusive(idle);   // L'accensione di idle è gestita qui per i motivi specificati in enableSlipsteamHandler
        } else
        {
            stop(idleSlipsteam);
        }
    }

    public void addComboHandler(object sender, AddComboEventArgs e)
    {
        if (!GameplayData.IsTurboEnabled)
        {
            // Pitch rises by 0.12 per combo step; for example, ComboAmount 5 gives 1 + 5 × 0.12 =
            // 1.6. No combo sound plays during turbo.
            combo.pitch = 1 + GameplayData.ComboAmount * 0.12f;
            play(combo);
        }
    }

    // Per gestire una latenza degli effetti di turbo con chain
    private void enableTurboHandler(object sender, System.EventArgs e)
    {
        music.pitch = pitchInTurbo;
        // startTurbo plays at once. idleTurbo takes over exclusively after 1 s and idleTurbo2
        // layers on after 0.2 s; both delayed starts are dropped if a timeout or player hit
        // happens in the meantime.
        playExclusive(startTurbo);
        StartCoroutine(playDelayedExclusive(idleTurbo, 1f));
        StartCoroutine(playDelayed(idleTurbo2, 0.2f));        
    }

    // Potrebbe arrivare un disable turbo in race timeout, ad esempio quando la race inizia senza good reductive chain (80 metri) 
    // e mi trovo in zona turbo
    private void disableTurboHandler(object sender, System.EventArgs e)
    {
        // The pitch reset and the stop of idleTurbo2 happen even during a timeout; the engine
        // sounds switch only outside one. When endTurbo exists, idle follows it 1 s later.
        music.pitch = 1;
        stop(idleTurbo2);
        if (!raceTimeOut)
        {
            if (endTurbo != null)
            {
                playExclusive(endTurbo);
                StartCoroutine(playDelayedExclusive(idle, 1f));
            }
            else
            {
                playExclusive(idle);
            }
        }
    }

    private void playerHitHandler(object sender, PlayerHitEventArgs e)
    {
        // Only front hits change the engine sound. The hit sound plays exclusively, and after 3 s
        // delayEndHit decides what follows. Without a hit sound, idle resumes immediately.
        if (e.FrontHit && !raceTimeOut)
        {
            if (hitPlayerFront != null) {
                playExclusive(hitPlayerFront);
                StartCoroutine(delayEndHit(3f));
            } else
            {
                playExclusive(idle);
            }
            playerHitTime = Time.time;
        }
    }

    private void takeEvilReductiveHandler(object sender, System.EventArgs e)
    {
        // Ho fatto andare a null gli hit performati singolarmente perchè pare che gli assegnamenti dal servizio di configurazione siano più fragili (a pari audio)
        // Ma soprattutto perchè su ios la mancata chiamata a PlayExlusive faceva si che l'audio di background relativo al motore di serie non andasse on
        if (!raceTimeOut)
        {
            if (hitPlayerFront != null)
            {
                playExclusive(hitPlayerFront);
                StartCoroutine(delayEndHit(3f));
            }
            else
            {
                playExclusive(idle);
            }
            playerHitTime = Time.time;
        }
    }

    private void opponentHitHandler(object sender, OpponentHitEventArgs e)
    {
        // Back hits always play. Side hits from the same opponent within 0.1 s are dropped: hits
        // at 5.00 and 5.05 from one opponent give one sound, while a different opponent at 5.05
        // gives a second.
        if (e.BackHit)
        {
            play(hitFront);
        } else
        {
            if (hitTransform != e.MyTransform || Time.time - opponentHitTime > 0.1f)
            {
                opponentHitTime = Time.time;
                hitTransform = e.MyTransform;
                play(hitSide);
            }
        }
    }

    private void opponentExplosionHandler(object sender, OpponentExplosionEventArgs e)
    {
        playClon(explosion);
    }

    private void checkpointCrossingHandler(object sender, System.EventArgs e)
    {
        play(checkpoint);
    }

    private void takeTurboHandler(object sender, TakeTurboEventArgs e)
    {
        play(item);
    }

    private void takeCoinHandler(object sender, TakeCoinEventArgs e)
    {
        play(coin);
    }

    private void rampStartHandler(object sender, System.EventArgs e)
    {
        play(rampStart);
        play(rampIdle);
    }

    private void rampEndHandler(object sender, System.EventArgs e)
    {
        play(rampEnd);
        stop(rampIdle);
    }

    private void playClon(AudioSource[] audios)
    {
        // Uses the first source that is not playing. If all of them are busy, the last one is
        // restarted, and an empty array plays nothing.
        for (int i = 0; i < audios.Length; i++)
        {
            if (i == audios.Length - 1 || (!audios[i].isPlaying))
            {
                play(audios[i]);
                return;
            }
        }
    }

    private IEnumerator playDelayed(AudioSource audio, float delay)
    {
        yield return new WaitForSeconds(delay);
        // Skips the sound if a timeout has started or a player hit came after the coroutine began.
        // For example, delay 0.2 started at t=10 with a hit at 10.1 gives 10.2 − 10.1 = 0.1, which
        // is not greater than 0.2, so nothing plays.
        if (!raceTimeOut && Time.time - playerHitTime > delay)
        {
            play(audio);
        }
    }

    private IEnumerator playDelayedScore(AudioSource audio, float delay)
    {
        yield return new WaitForSeconds(delay);
        // There is no timeout or hit check here; only endRaceHandler's cancellation stops these.
        play(audio);
    }

    private IEnumerator delayEndHit(float delay)
    {
        yield return new WaitForSeconds(delay);
        // Acts only if no newer hit occurred during the 3 s wait. With turbo or a combo active,
        // only the hit sound stops, leaving the other loops alone; otherwise idle takes over
        // exclusively.
        if (!raceTimeOut && Time.time - playerHitTime > delay)
        {
            if (GameplayData.IsTurboEnabled || GameplayData.ComboAmount > 0) {
                stop(hitPlayerFront);
            } else
            {
                playExclusive(idle);
            }
        }
    }

    private IEnumerator playDelayedExclusive(AudioSource audio, float delay)
    {
        yield return new WaitForSeconds(delay);
        // Uses the same timeout and newer-hit check as playDelayed before switching loops.
        if (!raceTimeOut && Time.time - playerHitTime > delay)
        {
            playExclusive(audio);
        }
    }

    // Per problemi di latenza ho usato questa funzione per questi asset in modo che se la chiamata
    // avviene prima degli eventuali start dei suoni già fatti, questa funzione agisce sul ritardo
    private void playExclusive(AudioSource audio)
    {
        // END
        stop(endRace);
        stop(endTurbo);
        // HIT
        stop(hitPlayerFront);
        // IDLE
        stop(idleSlipsteam);
        stop(idleTurbo);
        // startSlipsteam, idleTurbo2 and the ramp sounds are not stopped here, so they can overlap
        // whichever loop starts next.
        stop(idle);
        // START
        stop(startTurbo);
        // PLAY
        play(audio);
    }
    
    private void play(AudioSource audio)
    {
        // The setting is checked on every call, so nothing starts while sound is off even before
        // the listener is paused.
        if (audio != null && Database.LoadSound())
        {
            audio.Play();
        }
    }    

    private void stop(AudioSource audio)
    {
        // Unlike play, this ignores the sound setting, so sounds can always be stopped.
        if (audio != null)
        {
            audio.Stop();
        }
    }

    private void stopGameplayEffects()
    {
        // Music, menu, score and ramp sounds are left untouched.
        stop(idle);
        stop(endRace);
        stop(startSlipsteam);
        stop(idleSlipsteam);
        stop(startTurbo);
        stop(idleTurbo);
        stop(idleTurbo2);
        stop(endTurbo);
        stop(hitFront);
        stop(hitSide);
        stop(hitPlayerFront);
        for (int i = 0; i < explosion.Length; i++)
        {
            stop(explosion[i]);
        }
    }

    private IEnumerator fade(AudioSource audioEnding, float audioEndingVolume, AudioSource audioStarting, float audioStartingVolume, int chunks = 40)
    {
        // A crossfade over chunks frames. For example, a volume of 0.8 with 40 chunks moves by
        // 0.02 per frame.
        float audioEndingDelta = audioEndingVolume / chunks;
        float audioStartingDelta = audioStartingVolume / chunks;

        if (audioEnding != null)
        {
            audioEnding.volume = audioEndingVolume;
        }
        if (audioStarting != null)
        {
            audioStarting.volume = 0;
        }
        play(audioStarting);
        
        for (int i = 0; i < chunks; i++)
        {
            if (audioEnding != null)
            {
                audioEnding.volume -= audioEndingDelta;
            }
            if (audioStarting != null)
            {
                audioStarting.volume += audioStartingDelta;
            }
            yield return 0;
        }
        // Afterwards both volumes are set exactly to their targets, which removes float drift. The
        // ending source is reset to its full volume for its next play.
        stop(audioEnding);
        if (audioEnding != null)
        {
            audioEnding.volume = audioEndingVolume;
        }
        if (audioStarting != null)
        {
            audioStarting.volume = audioStartingVolume;
        }
    }

    private IEnumerator fadeIn(AudioSource audioStarting, float audioStartingVolume, int chunks = 40)
    {
        if (audioStarting == null)
        {
            // A null source ends the coroutine after one frame without touching any audio.
            yield return 0;
        } else
        {
            float audioStartingDelta = audioStartingVolume / chunks;
            audioStarting.volume = 0;

            play(audioStarting);

            for (int i = 0; i < chunks; i++)
            {
                audioStarting.volume += audioStartingDelta;
                yield return 0;
            }
            audioStarting.volume = audioStartingVolume;
        }
    }

    private IEnumerator fadeInDelayed(AudioSource audioStarting, float audioStartingVolume, float delay, int chunks = 40)
    {
        if (audioStarting == null)
        {
            yield return 0;
        }
        else
        {
            // The null check happens before the wait, so a missing source costs no delay.
            yield return new WaitForSeconds(delay);
            float audioStartingDelta = audioStartingVolume / chunks;
            audioStarting.volume = 0;

            play(audioStarting);

            for (int i = 0; i < chunks; i++)
            {
                audioStarting.volume += audioStartingDelta;
                yield return 0;
            }
            audioStarting.volume = audioStartingVolume;
        }
    }

    private IEnumerator fadeOut(AudioSource audioEnding, float audioEndingVolume, int chunks = 40)
    {
        if (audioEnding == null)
        {
            yield return 0;
        } else
        {
            float audioEndingDelta = audioEndingVolume / chunks;

            audioEnding.volume = audioEndingVolume;

            for (int i = 0; i < chunks; i++)
            {
                audioEnding.volume -= audioEndingDelta;
                yield return 0;
            }
            stop(audioEnding);
            // The volume is restored after the stop so that the next play is not silent.
            audioEnding.volume = audioEndingVolume;
        }
    }

    private bool isPlayerHit()
    {
        // True within 0.1 s of the last hit. Because playerHitTime starts at 0, this is also true
        // during the first 0.1 s of game time.
        return (Time.time - playerHitTime < 0.1f);
    }
}
