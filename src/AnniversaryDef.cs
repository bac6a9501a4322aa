/// <summary>
/// A one-off gift popup. rewardID is the RewardData entry PopupReward hands out. A gift with a
/// dayRequired of 0 or more opens by itself once the player reaches that day; -1 means only the code
/// that owns the event opens it.
/// </summary>
public class AnniversaryDef
{
    public int id;
    public string name;
    public string desc;
    public int rewardID;
    public int dayRequired;
    public bool doFanFare;

    public AnniversaryDef(int _id, string _name, string _desc, int _rewardID, int _dayRequired = -1, bool _doFanFare = true)
    {
        id = _id;
        name = _name;
        desc = _desc;
        rewardID = _rewardID;
        dayRequired = _dayRequired;
        doFanFare = _doFanFare;
    }
}
