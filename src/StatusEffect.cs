/*
 * Holds one modifier on an attribute: its name, the attribute, an amount, a time that defaults to
 * -1 and a condition that defaults to NONE.
 */
using UnityEngine;

public class StatusEffect
{
	public string name;
	public eAttributes attrib;
	public float value;
	public float time;
	public eStatusEffectCondition condition;

	public StatusEffect(string _name, eAttributes _attrib, float _value, float _time = -1, eStatusEffectCondition _condition = eStatusEffectCondition.NONE)
	{
		name = _name;
		attrib = _attrib;
		value = _value;
		time = _time;
		condition = _condition;
	}
}
