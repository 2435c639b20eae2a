/*
 * Keeps the race's road stocked with pooled objects and gives them back when they leave it. While
 * racing, each frame lays each SpawnObj kind ahead of the player once its spacing is run, and each
 * frame of play releases objects that fell behind or ran far ahead. Objects come from the pool
 * through EventManager.OnAskForFreeObj and return through OnReleaseObj. The spawned list is the
 * record of what is on the road and drives counting, lane room and release. nextSpawnZ holds one
 * trigger position per spawnList entry, so initSpawn must have run for the current spawnList
 * before Update lays anything, and the boss flags switch which kinds may spawn.
 */
using System.Collections.Generic;
using UnityEngine;

public sealed class SpawnManager : MonoBehaviour
{
    /// <summary>
    /// Entries index nextSpawnZ one to one; InitializeSpawn replaces the list and resizes the array
    /// in the same call.
    /// </summary>
    public List<SpawnObj> spawnList;
    /// <summary>
    /// Traffic is laid this far ahead of the player, and twice this distance is the far bound past
    /// which releaseOutOfRoad gives objects back.
    /// </summary>
    public float distAhead = 150;
    /// <summary>
    /// Objects more than this far behind the player are released.
    /// </summary>
    public float distBehind = 20;
    /// <summary>
    /// A lane counts as taken when another object in it is less than this many meters away in z
    /// from the spot to fill.
    /// </summary>
    public float laneGap = 12;
    public float tutorialDistAhead = 40;

    // Random lane changes of the traffic: one asked every timeMin to timeMax seconds with the odds (of 100), taken
    // by an opponent between distMin and distMax meters ahead of the player
    public float changeLaneTimeMin = 1;
    public float changeLaneTimeMax = 3;
    public int changeLaneOdds = 50;
    public float changeLaneDistMin = 80;
    public float changeLaneDistMax = 160;

    // The boss is laid this many meters ahead of the player when its event begins
    public float bossDistAhead = 60;

    /// <summary>
    /// Every object currently out of the pool; release removes its entry, so this list and the pool
    /// stay in step.
    /// </summary>
    private List<PoolObj> spawned = new List<PoolObj>();
    /// <summary>
    /// nextSpawnZ[i] is the player z at which spawnList[i] next gets a chance to be laid.
    /// </summary>
    private float[] nextSpawnZ;
    /// <summary>
    /// Compared against GameplayData.RaceTime.
    /// </summary>
    private float nextChangeLaneTime;
    /// <summary>
    /// Order used for random lane picks and for the wrap-around search in freeLane.
    /// </summary>
    private Lane[] lanes = { Lane.Left, Lane.Middle, Lane.Right };
    /// <summary>
    /// Released objects are parked here, far off the road.
    /// </summary>
    private Vector3 defaultPos = new Vector3(-1000, -1000, -1000);
    // From the boss's preparation to its end only the fight's reductive items are laid, once the boss is ready
    private bool bossEvent;
    private bool bossFight;


    // Manage LifeCycle //

    private void OnEnable()
    {
        // Subscribing here and unsubscribing in OnDisable keeps a disabled manager from acting on
        // race events.
        addListeners();
    }

    private void OnDisable()
    {
        removeListeners();
    }


    // Event Handling //

    private void addListeners()
    {
        EventManager.InitializeSpawn += initializeSpawnHandler;
        EventManager.StartRace += startRaceHandler;
        EventManager.EndRace += endRaceHandler;
        EventManager.TakeTurbo += takeTurboHandler;
        // A destroyed turbo goes back to the pool through the same handler as a taken one.
        EventManager.DestroyTurbo += takeTurboHandler;
        EventManager.TakeCoin += takeCoinHandler;
        EventManager.StartTutorialStep += startTutorialStepHandler;
        EventManager.PrepareBoss += prepareBossHandler;
        EventManager.BeginBoss += beginBossHandler;
        EventManager.BossReady += bossReadyHandler;
        EventManager.EndBoss += endBossHandler;
        EventManager.TakeReductive += takeReductiveHandler;
    }

    private void removeListeners()
    {
        EventManager.InitializeSpawn -= initializeSpawnHandler;
        EventManager.StartRace -= startRaceHandler;
        EventManager.EndRace -= endRaceHandler;
        EventManager.TakeTurbo -= takeTurboHandler;
        EventManager.DestroyTurbo -= takeTurboHandler;
        EventManager.TakeCoin -= takeCoinHandler;
        EventManager.StartTutorialStep -= startTutorialStepHandler;
        EventManager.PrepareBoss -= prepareBossHandler;
        EventManager.BeginBoss -= beginBossHandler;
        EventManager.BossReady -= bossReadyHandler;
        EventManager.EndBoss -= endBossHandler;
        EventManager.TakeReductive -= takeReductiveHandler;
    }

    private void initializeSpawnHandler(object sender, InitializeSpawnEventArgs e)
    {
        spawnList = e.SpawnList;
        // With no player yet, the first trigger positions count from z 0.
        initSpawn(GameplayData.Player != null ? GameplayData.Player.transform.position.z : 0);
    }

    private void startRaceHandler(object sender, StartRaceEventArgs e)
    {
        // Trigger positions are drawn afresh from the selected player's start position.
        initSpawn(e.SelectedPlayer.transform.position.z);
        // A bare delay, so the first random lane change comes once RaceTime reaches between
        // changeLaneTimeMin and changeLaneTimeMax.
        nextChangeLaneTime = Random.Range(changeLaneTimeMin, changeLaneTimeMax);
    }

    private void endRaceHandler(object sender, System.EventArgs e)
    {
        bossEvent = bossFight = false;
        // release removes the entry, so index 0 holds the next object until the list is empty.
        while (spawned.Count > 0)
        {
            release(spawned[0]);
        }
    }

    private void takeTurboHandler(object sender, TakeTurboEventArgs e)
    {
        release(e.TurboObj);
    }

    private void takeCoinHandler(object sender, TakeCoinEventArgs e)
    {
        release(e.CoinObj);
    }

    // The tutorial's slipstream steps get an opponent, its turbo step a turbo, in each lane beside the player.
    private void startTutorialStepHandler(object sender, StartTutorialStepEventArgs e)
    {
        if (e.Step == Tutorial.TutorialStep.SlipStream1 || e.Step == Tutorial.TutorialStep.SlipStream2 || e.Step == Tutorial.TutorialStep.Turbo)
        {
            foreach (InputAction side in new[] { InputAction.Left, InputAction.Right })
            {
                // A null NewLane means there is no lane on that side, so a player in an edge lane
                // gets only one object.
                Lane lane = EventManager.OnNextLane(GameplayData.Player.CurrentLane, side).NewLane;
                if (lane != null)
                {
                    spawn(e.Step == Tutorial.TutorialStep.Turbo ? PoolObjType.Turbo : PoolObjType.Opponent, lane, GameplayData.Player.transform.position.z + tutorialDistAhead);
                }
            }
        }
    }

    private void prepareBossHandler(object sender, System.EventArgs e)
    {
        bossEvent = true;
    }

    private void beginBossHandler(object sender, System.EventArgs e)
    {
        // The lane is drawn from the three lanes with equal odds.
        Lane lane = lanes[Random.Range(0, lanes.Length)];
        PoolObj pobj = spawn(PoolObjType.Boss, lane, GameplayData.Player.transform.position.z + bossDistAhead);
        // spawn gives null when the pool has no free boss, and then OnSpawnBoss is not raised.
        if (pobj != null)
        {
            EventManager.OnSpawnBoss(lane, pobj.Obj.GetComponent<Boss>());
        }
    }

    private void bossReadyHandler(object sender, System.EventArgs e)
    {
        bossFight = true;
    }

    private void endBossHandler(object sender, EndBossEventArgs e)
    {
        bossEvent = bossFight = false;
        // FindAll returns a separate list, so release removing entries from spawned does not
        // disturb this loop.
        foreach (PoolObj pobj in spawned.FindAll(p => p.Type == PoolObjType.Reductive))
        {
            release(pobj);
        }
    }

    private void takeReductiveHandler(object sender, TakeReductiveEventArgs e)
    {
        // Items are matched by the instance id of their transform, which is what ItemId carries.
        PoolObj pobj = spawned.Find(p => p.Obj.transform.GetInstanceID() == e.ItemId);
        if (pobj != null)
        {
            release(pobj);
        }
    }

    private void Update()
    {
        // Releasing runs during any play, but new traffic and lane changes only run while Racing
        // and outside the tutorial.
        if (GameplayData.Playing && GameplayData.Player != null)
        {
            float playerZ = GameplayData.Player.transform.position.z;
            releaseOutOfRoad(playerZ);
            if (GameplayData.GameplayState == Gameplay.State.Racing && !GameplayData.TutorialActive)
            {
                updateSpawn(playerZ);
                updateRandomLane();
            }
        }
    }

    // Spawn //

    private void initSpawn(float playerZ)
    {
        nextSpawnZ = new float[spawnList.Count];
        for (int i = 0; i < spawnList.Count; i++)
        {
            // For example, with distMin 30, distMax 50 and the player at z 100, the first chance
            // comes between z 130 and 150.
            nextSpawnZ[i] = playerZ + Random.Range(spawnList[i].distMin, spawnList[i].distMax);
        }
    }

    // Each kind is laid distAhead meters ahead of the player, in a lane with room, once the player has run its spacing.
    private void updateSpawn(float playerZ)
    {
        for (int i = 0; i < spawnList.Count; i++)
        {
            SpawnObj s = spawnList[i];
            // Reductive items spawn only during the fight, and every other kind only outside the
            // boss event.
            if (playerZ >= nextSpawnZ[i] && (s.type == PoolObjType.Reductive ? bossFight : !bossEvent))
            {
                // The trigger moves on even when nothing is laid because amount is reached or no
                // lane is free, so a missed chance waits a whole new spacing.
                nextSpawnZ[i] = playerZ + Random.Range(s.distMin, s.distMax);
                // With amount 2 and two of this type already in spawned, lane stays null and
                // nothing is laid.
                Lane lane = count(s.type) < s.amount ? freeLane(playerZ + distAhead) : null;
                if (lane != null)
                {
                    spawn(s.type, lane, playerZ + distAhead);
                }
            }
        }
    }

    private PoolObj spawn(PoolObjType type, Lane lane, float z)
    {
        // With no answer or no free object, nothing is laid, spawned is unchanged and the caller
        // gets null.
        AskForFreeObjEventArgs e = EventManager.OnAskForFreeObj(type);
        PoolObj pobj = e != null ? e.Obj : null;
        if (pobj == null)
        {
            return null;
        }

        // The object stands on the road at height 0, with x taken from the lane's position.
        pobj.Obj.transform.position = new Vector3(lane.Pos, 0, z);
        pobj.Obj.transform.rotation = Quaternion.identity;
        pobj.Obj.SetActive(true);
        // The object is recorded in spawned before OnSpawnFreeObj announces it.
        spawned.Add(pobj);
        EventManager.OnSpawnFreeObj(pobj);

        if (type == PoolObjType.Opponent || type == PoolObjType.Opponent_Slow)
        {
            // Both opponent kinds raise the lane-change settings on every spawn, then the lane
            // they were laid in.
            EventManager.OnInitializeOpponent(changeLaneTimeMin, changeLaneTimeMax, changeLaneOdds, changeLaneDistMin, changeLaneDistMax);
            EventManager.OnSpawnOpponent(lane);
        }
        else if (type == PoolObjType.Reductive)
        {
            EventManager.OnSpawnReductive(pobj, lane);
        }
        return pobj;
    }

    private Lane freeLane(float z)
    {
        // The search starts at a random lane and wraps: with first 2 it checks Right, then Left,
        // then Middle.
        int first = Random.Range(0, lanes.Length);
        for (int i = 0; i < lanes.Length; i++)
        {
            Lane lane = lanes[(first + i) % lanes.Length];
            // An object blocks the lane when it is within 1.5 m of the lane's x and less than
            // laneGap meters from z. With laneGap 12 and z 250, an object at 240 blocks and one at
            // 238 does not.
            if (!spawned.Exists(p => Mathf.Abs(p.Obj.transform.position.x - lane.Pos) < 1.5f && Mathf.Abs(p.Obj.transform.position.z - z) < laneGap))
            {
                return lane;
            }
        }
        // Null when all three lanes are blocked, and the callers then lay nothing.
        return null;
    }

    private int count(PoolObjType type)
    {
        return spawned.FindAll(p => p.Type == type).Count;
    }

    private void updateRandomLane()
    {
        if (GameplayData.RaceTime >= nextChangeLaneTime)
        {
            // There is one draw per interval, whether or not a change follows.
            nextChangeLaneTime = GameplayData.RaceTime + Random.Range(changeLaneTimeMin, changeLaneTimeMax);
            // The integer Random.Range excludes 100, so it gives 0 to 99, and odds of 50 pass half
            // the draws.
            if (Random.Range(0, 100) < changeLaneOdds)
            {
                // Only a lane is named; what moves is left to the event's listeners.
                EventManager.OnOpponentRandomChangeLane(lanes[Random.Range(0, lanes.Length)]);
            }
        }
    }

    // Release //

    // Gives back what the player has left behind, and what has gone past the road ahead (a blown-up opponent).
    private void releaseOutOfRoad(float playerZ)
    {
        // The loop walks backwards because release removes entries from spawned.
        for (int i = spawned.Count - 1; i >= 0; i--)
        {
            float z = spawned[i].Obj.transform.position.z;
            // With distBehind 20, distAhead 150 and the player at 1000, objects are kept between z
            // 980 and 1300.
            if (z < playerZ - distBehind || z > playerZ + 2 * distAhead)
            {
                release(spawned[i]);
            }
        }
    }

    /// <summary>
    /// An object not found in spawned is ignored, so a second take of the same object does nothing.
    /// </summary>
    private void release(GameObject obj)
    {
        PoolObj pobj = spawned.Find(p => p.Obj == obj);
        if (pobj != null)
        {
            release(pobj);
        }
    }

    private void release(PoolObj pobj)
    {
        // The entry is removed and the object hidden and parked before the pool is told it is
        // free.
        spawned.Remove(pobj);
        pobj.Obj.SetActive(false);
        pobj.Obj.transform.position = defaultPos;
        EventManager.OnReleaseObj(pobj);
    }
}
