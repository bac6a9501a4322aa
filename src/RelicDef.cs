using UnityEngine;


public class RelicDef {
	public int id;
	public string name;
	public string desc;
	public string special;
	public int reqLevel;
	public eAttributes attrib;
	public float[] values;

	public int[] cost;
	public eResources[] costType;
	public bool disabled = false;
	public eRelicSlots slotType;
	public eSFX onEquipSound;
	public float HP;
	public int points;
	public int weight;

	public RelicDef(int _id, eRelicSlots _slotType, string _name, string _desc, int _reqLevel, eAttributes _attrib, float[]_values, int[]_cost, eResources[] _costType) {
		id = _id;
		slotType = _slotType;
		name = _name;
		desc = _desc;
		reqLevel = _reqLevel;
		attrib = _attrib;
		values = _values;
		cost = _cost;
		costType = _costType;
		onEquipSound = eSFX.NONE;
	}
	/// <summary>
	/// One upgrade level per entry in values, so values must never be empty.
	/// </summary>
	public int MaxLevel { get { return values.Length; } }
	/// <summary>
	/// Levels run from 0 up to MaxLevel. At MaxLevel, the value lookups clamp to the last entry.
	/// </summary>
	public bool IsMaxed { get { return GetLevel() == values.Length; } }
	
	public bool IsEquipped { get {
			for(int i = 0; i < SaveManager.ActivePlayer.equippedRelics.Length; i++) // if id is in an equipped slot => true
				if(SaveManager.ActivePlayer.equippedRelics[i] == id)
					return true;
			return false; // not found
		}
	}
	
	public bool IsUnlocked { get {  return reqLevel <= SaveManager.ActivePlayer.PlayerLevel; } }
	public int GetLevel() { return SaveManager.ActivePlayer.relicLevels[id]; }
	public float GetValue(bool next = false) { 
		// With 3 values at level 1, next reads values[2]. At level 3 it clamps to values[2].
		int offset = (next && GetLevel() + 1 <= MaxLevel) ? 1 : 0; // next = true shows what next level shows in text
		return (values[Mathf.Clamp(GetLevel() + offset, 0, values.Length - 1)]); 
	}
	public int GetCost() { // gets the current level cost
		// At or past the end of cost this returns 9999, which is meant to be unaffordable.
		return (GetLevel() < cost.Length) ? cost[GetLevel()] : 9999;
	}
	public eResources GetCostType () {
		return (GetLevel() < costType.Length) ? costType[GetLevel()] : eResources.Gold;
	}

	public void SetHPPointsWeight(float hitPoints, int scorePoints, int drawWeight) {
		HP = hitPoints;
		weight = drawWeight;
		points = scorePoints;
	}

	// DATABASE
	public static implicit operator RelicDef(int id) // lets you pass in an id where a RelicDef is expected
{
		return RelicData.GetDefByID(id); // pass in an id as a relic def
	} 
}
