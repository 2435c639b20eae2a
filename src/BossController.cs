/*
 * Runs the boss event: it keeps the boss and player from the spawn event, and once the boss-ready
 * event arrives, each run call measures the gap from the player's front to the boss's back. A gap
 * of zero or less ends the event as won, while a timeout or a gap reaching the lose distance ends
 * it as lost.
 */
using UnityEngine;
using UnityEngine.UI;

public sealed class BossController : GameplayEventController {

	Boss boss;
	Player player;

	bool approachingPlayer;

	void Start() {

		EventManager.InitBoss += initHandler;
		EventManager.SpawnBoss += spawnBossHandler;
		EventManager.BossReady += bossReadyHandler;

	}

	void OnDestroy() {
		EventManager.InitBoss -= initHandler;
		EventManager.SpawnBoss -= spawnBossHandler;
		EventManager.BossReady -= bossReadyHandler;
	}

	void spawnBossHandler (object sender, SpawnBossEventArgs e){

		boss = e.Boss;
		player = GameplayData.Player;

	}

	void bossReadyHandler(object sender, System.EventArgs e){

		playBoss ();

	}

	protected override void nearEvent(){

		state = State.Near;
		EventManager.OnNearBeginBoss ();
		
	}
	
	protected override void prepareEvent(){

		state = State.Preparing;
		EventManager.OnPrepareBoss ();

		prepareT = GameplayData.RaceTime;

	}

	protected override void beginEvent(){

		state = State.Running;

		// Stays true until the boss-ready event, so run skips every check while the boss is still
		// approaching.
		approachingPlayer = true;

		EventManager.OnBeginBoss ();

	}

	void playBoss(){

		approachingPlayer = false;

		beginT = GameplayData.RaceTime;

		GameplayData.BossDistanceToPlayer = getDistance ();
		// The lose distance is 1.5 times the starting gap, so a gap of 20 gives 30.
		GameplayData.BossLoseDistance = (GameplayData.BossDistanceToPlayer + GameplayData.BossDistanceToPlayer/2f);

	}

	void endBoss(bool success){
		
		state = State.Disabled;

		EventManager.OnEndBoss (success, 3.0f);

	}

	float getDistance(){

		return boss.GetBackPos ().z - player.GetFrontPos ().z;

	}

	protected override void run() {

		if (!approachingPlayer) {

			GameplayData.BossDistanceToPlayer = getDistance();

			GameplayData.EventTimeLeft = getTimeLeft ();

			if (won ()) {

				endBoss (true);

			} else if (timeOut ()) {

				endBoss (false);

			} else if(lostDistance()){
				endBoss(false);
			}

		}

	}

	bool won(){
		return GameplayData.BossDistanceToPlayer <= 0f;
	}

	bool lostDistance(){
		return timeOut() || GameplayData.BossDistanceToPlayer >= GameplayData.BossLoseDistance;
	}

}
