using System.Collections.Generic;

/// <summary>
/// A lasting bonus, applied while its requirement holds: Smith bonuses need a number of owned smiths,
/// the others a number of Smithery trade-ins. attribMods is added to the attributes while applied.
/// </summary>
public class BonusDef
{
    public eBonusType type;
    public string name;
    public string desc;
    public int requirement;
    public Dictionary<eAttributes, float> attribMods = new Dictionary<eAttributes, float>();

    public BonusDef(eBonuses _bonus, eBonusType _type, string _name, string _desc, int _requirement, eAttributes _attrib, float _value)
    {
        type = _type;
        name = _name;
        desc = _desc;
        requirement = _requirement;
        attribMods[_attrib] = _value;
    }

    /// <summary>
    /// Owned smiths for Smith bonuses, trade-ins for the others.
    /// </summary>
    public int GetProgress()
    {
        if (type == eBonusType.Smith)
            return (int)SmithyData.GetCounts()[0];
        return (int)SaveManager.GetStat(eStats.SmitheryTradeIns);
    }
}
