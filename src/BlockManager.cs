/*
 * Recycles track blocks so a race always has road ahead of the player and none far behind. Awake
 * spreads the instantiation of every theme's track copies over several frames, reporting load
 * progress once per theme. During a race, Update lays blocks forward from nextBlockZ and releases
 * those left behind. Requesting, placing and releasing all go out as EventManager events that this
 * same component answers. StartRace must arrive before Update lays anything, because it sets the
 * theme, the first block's z and the first checkpoint span.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public sealed class BlockManager : MonoBehaviour
{
    [System.Serializable]
    public class ThemeData
    {
        [System.Serializable]
        public class TrackData
        {
            public GameObject prefab;
            public int amount;
            public float length;
        }

        public ThemeId theme;
        public List<TrackData> tracks;
    }

    public List<ThemeData> themeList;
    /// <summary>
    /// Road is kept laid up to 300 units ahead, and a block is removed once it ends more than 50
    /// units behind the player.
    /// </summary>
    public float distAhead = 300;
    public float distBehind = 50;
    public float checkpointDistance = 500;

    /// <summary>
    /// Holds every instantiated block, free or in use. placedBlocks holds the laid ones in z order,
    /// oldest first, which is why releases always take index 0.
    /// </summary>
    private List<Block> blocks;
    private List<Block> placedBlocks = new List<Block>();
    private ThemeId currentTheme;
    private float nextBlockZ;
    private Vector3 defaultPos = new Vector3(-1000, -1000, -1000);


    // Manage LifeCycle //

    private void Awake()
    {
        StartCoroutine(initializeBlocks());
    }

    private void OnEnable()
    {
        addListeners();
    }

    private void OnDisable()
    {
        removeListeners();
    }


    // Event Handling //

    private void addListeners()
    {
        EventManager.AskForFreeBlock += askForFreeBlockHandler;
        EventManager.PlaceBlock += placeBlockHandler;
        EventManager.ReleaseBlock += releaseBlockHandler;
        EventManager.StartRace += startRaceHandler;
        EventManager.EndRace += endRaceHandler;
        EventManager.ChangeTheme += changeThemeHandler;
    }

    private void removeListeners()
    {
        EventManager.AskForFreeBlock -= askForFreeBlockHandler;
        EventManager.PlaceBlock -= placeBlockHandler;
        EventManager.ReleaseBlock -= releaseBlockHandler;
        EventManager.StartRace -= startRaceHandler;
        EventManager.EndRace -= endRaceHandler;
        EventManager.ChangeTheme -= changeThemeHandler;
    }

    private void Update()
    {
        if (GameplayData.Playing && GameplayData.Player != null)
        {
            updateTrack(GameplayData.Player.transform.position.z);
            updateCheckpoint(GameplayData.Player.transform.position.z);
        }
    }

    private IEnumerator initializeBlocks()
    {
        // the blocks give the other half of the load progress
        float loadingStep = 1f / (float)themeList.Count;

        blocks = new List<Block>();

        for (int i = 0; i < themeList.Count; i++)
        {
            ThemeData themeData = themeList[i];
            for (int j = 0; j < themeData.tracks.Count; j++)
            {
                fillBlocks(themeData.tracks[j], themeData.theme, j, themeData.tracks[j].amount);
            }

            EventManager.OnLoading(loadingStep);

            // Waits one frame after each theme, so the blocks are not all ready on the first
            // frame.
            yield return 0;
        }
    }

    private Block fillBlocks(ThemeData.TrackData track, ThemeId theme, int trackID, int amount)
    {
        Block block = null;
        for (int i = 0; i < amount; i++)
        {
            GameObject obj = Object.Instantiate(track.prefab, defaultPos, Quaternion.identity) as GameObject;
            // Names carry the theme, the track and a global index. For example, a track-1 copy
            // made when four blocks already existed is named Theme0[1][4]_ followed by the prefab
            // name.
            obj.name = theme.ToString() + "[" + trackID + "][" + blocks.Count + "]_" + track.prefab.name;
            obj.SetActive(false);
            block = new Block(obj, theme, trackID, track.length);
            blocks.Add(block);
        }
        return block;
    }

    private Block getFreeBlock(ThemeId theme, int trackID)
    {
        for (int i = 0; i < blocks.Count; i++)
        {
            if (blocks[i].Free && blocks[i].ThemeID == theme && blocks[i].TrackID == trackID)
            {
                return blocks[i];
            }
        }
        // When no copy is free, the pool grows by one copy of that track. An unknown theme or an
        // out-of-range track gives null.
        for (int i = 0; i < themeList.Count; i++)
        {
            if (themeList[i].theme == theme && trackID >= 0 && trackID < themeList[i].tracks.Count)
            {
                return fillBlocks(themeList[i].tracks[trackID], theme, trackID, 1);
            }
        }
        return null;
    }

    private void askForFreeBlockHandler(object sender, AskForFreeBlockEventArgs e)
    {
        // The answer travels back in the event args, which updateTrack reads from the value
        // OnAskForFreeBlock returns.
        e.Obj = getFreeBlock(e.ThemeID, e.TrackID);
    }

    private void placeBlockHandler(object sender, PlaceBlockEventArgs e)
    {
        e.Block.UseBlock();
        e.Block.Obj.SetActive(true);
    }

    private void releaseBlockHandler(object sender, ReleaseBlockEventArgs e)
    {
        e.Block.ReleaseBlock();
        e.Block.Obj.SetActive(false);
        e.Block.Obj.transform.position = defaultPos;
    }

    // Track //

    private void startRaceHandler(object sender, StartRaceEventArgs e)
    {
        float z = e.SelectedPlayer.transform.position.z;
        currentTheme = GameplayData.ThemeIni;
        // With a start at z = 0, nextBlockZ is -50, so blocks go down at -50, 50, 150 and 250
        // until nextBlockZ reaches 350, past 0 + 300.
        nextBlockZ = z - distBehind;
        updateTrack(z);

        GameplayData.CheckpointIni = z;
        GameplayData.CheckpointEnd = z + checkpointDistance;
    }

    private void endRaceHandler(object sender, System.EventArgs e)
    {
        while (placedBlocks.Count > 0)
        {
            releaseFirstBlock();
        }
    }

    private void changeThemeHandler(object sender, System.EventArgs e)
    {
        // Wraps through themeList by index and casts back, so ThemeId values must match positions
        // in themeList. With three themes, the third goes back to the first.
        currentTheme = (ThemeId)(((int)currentTheme + 1) % themeList.Count);
    }

    // Lays blocks from the pool ahead of the player and gives back the ones left behind.
    private void updateTrack(float playerZ)
    {
        while (nextBlockZ < playerZ + distAhead)
        {
            Block block = EventManager.OnAskForFreeBlock(currentTheme, Random.Range(0, trackCount(currentTheme))).Obj;
            if (block == null)
            {
                // With no block available, laying stops for this frame and resumes on the next
                // Update.
                return;
            }
            block.Obj.transform.position = new Vector3(0, 0, nextBlockZ);
            nextBlockZ += block.Length;
            placedBlocks.Add(block);
            EventManager.OnPlaceBlock(block);
        }
        // With the player at 160, the block at -50 ends at 50, which is below 110, so it is
        // released. Releasing stops at the first block still in range.
        while (placedBlocks.Count > 0 && placedBlocks[0].Obj.transform.position.z + placedBlocks[0].Length < playerZ - distBehind)
        {
            releaseFirstBlock();
        }
    }

    private void releaseFirstBlock()
    {
        Block block = placedBlocks[0];
        placedBlocks.RemoveAt(0);
        EventManager.OnReleaseBlock(block);
    }

    private int trackCount(ThemeId theme)
    {
        for (int i = 0; i < themeList.Count; i++)
        {
            if (themeList[i].theme == theme)
            {
                return themeList[i].tracks.Count;
            }
        }
        // An unknown theme gives 0, and Random.Range(0, 0) returns 0, so getFreeBlock finds no
        // match and returns null.
        return 0;
    }

    // Checkpoints //

    private void updateCheckpoint(float playerZ)
    {
        // Only one checkpoint is crossed per frame, so a player past several ends catches up over
        // the following frames. At z 500 with an end of 500, the span becomes 500 to 1000.
        if (playerZ >= GameplayData.CheckpointEnd)
        {
            GameplayData.CheckpointIni = GameplayData.CheckpointEnd;
            GameplayData.CheckpointEnd += checkpointDistance;
            EventManager.OnCheckpointCrossing();
        }
    }
}
