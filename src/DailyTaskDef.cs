using UnityEngine;


/// <summary>
/// Static definition of a daily task. Progress lives in the active player's save, matched by id, so
/// the id must be unique.
/// </summary>
public class DailyTaskDef {
	public int id;
	public string name;
	public string desc;
	public eAchievementGoal goal;
	public bool disabled = false;
	public int[] reqUpgrades = new int[2];
	public int[] values = new int[6]; 				
	public int[] rewardAmounts = new int[6]; 	
	public eRewards[] rewardTypes = new eRewards[9];

	/// <summary>
	/// The arrays are kept by reference, not copied, and the default sizes set above are replaced.
	/// </summary>
	public DailyTaskDef(int _id, string _name, string _desc, eAchievementGoal _goal, int[] _reqUpgrades, int[] _values, int[] _rewardAmounts, eRewards[] _rewardTypes = null) {
		id = _id;
		name = _name;
		desc = _desc;
		goal = _goal;
		reqUpgrades = _reqUpgrades;
		values = _values;
		rewardAmounts = _rewardAmounts;
		rewardTypes = _rewardTypes;
		if(rewardTypes == null) {
			rewardTypes = new eRewards[9] {eRewards.Gold, eRewards.Gold, eRewards.Gold, eRewards.Gold, eRewards.Gold, eRewards.Gold, eRewards.Gold, eRewards.Gems, eRewards.Gems}; //if null use default rewards. better have something
		}
	}

	/// <summary>
	/// Both getters index by the current tier, so every definition needs an entry for each tier
	/// this can return.
	/// </summary>
	public int GetRewardAmount() { return rewardAmounts[DailyTaskData.GetTier()]; }
	public eRewards GetRewardType() { return rewardTypes[DailyTaskData.GetTier()]; }
	public bool CanCollect { get {
			int index = GetIndex();
			if(index == -1) return false; // if not found
			else return SaveManager.ActivePlayer.dailyTaskNeeded[index] == 0; // they're done
		}
	}
	public int GetNeeded() { // returns -1 if id not found
		int index = GetIndex();
		if(index == -1) return -1;
		return SaveManager.ActivePlayer.dailyTaskNeeded[index];
	}

	/// <summary>
	/// Position in the save's task list, or -1 when this task isn't rolled today. dailyTaskNeeded
	/// shares that position.
	/// </summary>
	public int GetIndex() {
		for(int i = 0; i < SaveManager.ActivePlayer.dailyTaskIDs.Length; i++) // had to be a for loop. if in array its found has to be based on index
			if(SaveManager.ActivePlayer.dailyTaskIDs[i] == id) 
				return i;
		return -1;
	}
}
