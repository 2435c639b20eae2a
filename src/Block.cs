/*
 * Wraps one track-piece GameObject with its theme, track index and length, plus a free flag that
 * starts true and is flipped by UseBlock and ReleaseBlock.
 */
using UnityEngine;

public class Block
{
	private int id;
	private GameObject obj;
	private bool free;
	private ThemeId themeID;
	private int trackID;
	private float length;

	public Block (GameObject obj, ThemeId themeID, int trackID, float length)
	{
		// Ids come from a static counter shared by all Blocks, so each new Block takes the next
		// number, starting at 0.
		this.id = Block.NumInstances++;
		this.obj = obj;
		this.themeID = themeID;
		this.trackID = trackID;
		this.length = length;
		this.free = true;
	}

	public int Id {
		get { return id; }
	}

	public GameObject Obj {
		get { return obj; }
	}
	
	public bool Free {
		get { return free; }
	}
	
	public ThemeId ThemeID {
		get { return themeID; }
	}
	
	public int TrackID {
		get { return trackID; }
	}
	
	public float Length {
		get { return length; }
	}
	
	public void UseBlock()
	{
		free = false;
	}
	
	public void ReleaseBlock()
	{
		free = true;
	}

	private static int NumInstances = 0;
}
