using UnityEngine;

/// <summary>
/// One achievement: reach value on its goal, then collect rewardAmount Gems. Progress and the
/// collected flag live in the active player's save, indexed by id.
/// </summary>
public class AchievementDef
{
    public int id;
    public string name;
    public string desc;
    public eAchievementGoal goal;
    public float value;
    public int rewardAmount;
    public eResources rewardType = eResources.Gems;
    public string googlePlayId;
    public string iosId;

    /// <summary>
    /// desc may hold [value], which is replaced by the goal amount.
    /// </summary>
    public AchievementDef(int _id, string _name, string _desc, eAchievementGoal _goal, float _value, int _rewardAmount, string _googlePlayId, string _iosId)
    {
        id = _id;
        name = _name;
        desc = _desc.Replace("[value]", _value.ToString("N0"));
        goal = _goal;
        value = _value;
        rewardAmount = _rewardAmount;
        googlePlayId = _googlePlayId;
        iosId = _iosId;
    }

    public bool IsCollected { get { return SaveManager.ActivePlayer.achievementCollected[id] == 1; } }

    public bool IsComplete { get { return SaveManager.ActivePlayer.achievementProgress[id] >= value; } }

    public bool CanCollect { get { return IsComplete && !IsCollected; } }

    /// <summary>
    /// {current progress, goal}.
    /// </summary>
    public float[] GetProgress()
    {
        return new float[] { SaveManager.ActivePlayer.achievementProgress[id], value };
    }

    /// <summary>
    /// The store id for this platform: Google Play on Android, Game Center elsewhere.
    /// </summary>
    public string GetPlatformDependentId()
    {
        return Application.platform == RuntimePlatform.Android ? googlePlayId : iosId;
    }

    /// <summary>
    /// Pays the reward and marks it collected; does nothing unless CanCollect.
    /// </summary>
    public void Collect()
    {
        if (!CanCollect)
            return;

        SaveManager.ActivePlayer.achievementCollected[id] = 1;
        GameManager.Instance.ModifyResources(rewardType, rewardAmount, true);
        ServerManager.ReportMetric(eMetrics.AchievementCollected, id);
    }
}
