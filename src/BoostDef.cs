/// <summary>
/// A one-day boost. While in use, value is added to attrib (the Streak boost adds value to the
/// starting streak instead). The player's stock is boosts[id].
/// </summary>
public class BoostDef
{
    public int id;
    public eBoostTypes boostType;
    public string name;
    public string desc;
    public eAttributes attrib;
    public float value;
    /// <summary>
    /// Gold price.
    /// </summary>
    public int cost;
    /// <summary>
    /// Weight in BoostData.GetRandomItem.
    /// </summary>
    public int weight;

    public BoostDef(eBoostTypes _boostType, string _name, string _desc, eAttributes _attrib, float _value, int _cost, int _weight)
    {
        boostType = _boostType;
        id = (int)_boostType;
        name = _name;
        desc = _desc;
        attrib = _attrib;
        value = _value;
        cost = _cost;
        weight = _weight;
    }

    /// <summary>
    /// Lets an int id stand in for its definition.
    /// </summary>
    public static implicit operator BoostDef(int id)
    {
        return BoostData.GetDefByID(id);
    }
}
