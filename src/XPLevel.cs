/*
 * Serializable data for one experience level: the experience needed to reach it and its reward,
 * whose info is a coin amount or a player index depending on type.
 */
using UnityEngine;

[System.Serializable]
public class XPLevel
{
	public float xpRequired;
	public Reward reward;

	[System.Serializable]
	public class Reward
	{
		public enum Type
		{
			None = 0,
			Coins = 1,
			Player = 2
		}

		public Type type;
		public int info;

		public Reward ()
		{
			type = Type.None;
			info = 0;
		}

		public Reward (Type t, int i)
		{
			type = t;
			info = i;
		}
	}

	public XPLevel ()
	{
		xpRequired = 0;
		reward = new Reward();
	}

	public XPLevel (float xp, XPLevel.Reward.Type t, int i)
	{
		xpRequired = xp;
		reward = new Reward(t, i);
	}
}
