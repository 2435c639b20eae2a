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

    private List<Block> blocks;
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
    }

    private void removeListeners()
    {
        EventManager.AskForFreeBlock -= askForFreeBlockHandler;
        EventManager.PlaceBlock -= placeBlockHandler;
        EventManager.ReleaseBlock -= releaseBlockHandler;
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

            yield return 0;
        }
    }

    private Block fillBlocks(ThemeData.TrackData track, ThemeId theme, int trackID, int amount)
    {
        Block block = null;
        for (int i = 0; i < amount; i++)
        {
            GameObject obj = Object.Instantiate(track.prefab, defaultPos, Quaternion.identity) as GameObject;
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
}
