/*
 * Immutable payload carrying the level number completed and its XPLevel.Reward, both set by the
 * constructor.
 */
using System;

/// <summary>
/// Custom Updated Xp Level Args
/// </summary>
public class UpdatedXpLevelEventArgs : EventArgs
{
	private int levelDone;
	private XPLevel.Reward rewardDone;
	
	/// <summary>
	/// l fills LevelDone and r fills RewardDone. Nothing here checks that the reward belongs to
	/// that level.
	/// </summary>
	public UpdatedXpLevelEventArgs (int l, XPLevel.Reward r) {		
		levelDone = l;
		rewardDone = r;
	}

	public int LevelDone {
		get {
			return levelDone;
		}
	}

	public XPLevel.Reward RewardDone {
		get {
			return rewardDone;
		}
	}

}
