/*
 * Shows the relic equipped in one slot of the active player's save. Init removes the earlier child
 * named obj and instantiates the relic's prefab under this transform. It then indexes that
 * prefab's direct children by name in relicComponents so other code can look them up.
 */
using UnityEngine;
using System.Collections.Generic;

public class EnvRelic : MonoBehaviour 
{
	public eRelicSlots 							relicSlot;
	public RelicDef 							relicDef;
	public Dictionary<string, Transform> 		relicComponents;
	
	public EnvRelic()
	{
	}
	
	private void Awake()
	{
		relicComponents = new Dictionary<string, Transform>();
		
		GetComponent<SpriteRenderer>().enabled = false;
		transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
	}
	
	public void Init()
	{
		relicComponents.Clear();
		
		if(transform.Find("obj") != null)
		{
			Destroy(transform.Find("obj").gameObject);
		}
		
		// A value of -1 marks an empty slot, which leaves no relic shown.
		if(SaveManager.ActivePlayer.equippedRelics[(int)relicSlot] != -1)
		{
			relicDef = RelicData.Data[SaveManager.ActivePlayer.equippedRelics[(int)relicSlot]];
			if(relicDef != null)
			{
				GameObject child = Instantiate(Resources.Load<GameObject>("enviro/relic_" + relicDef.id), Vector3.zero, Quaternion.identity);
				if(child != null)
				{
					child.name = "obj";
					child.transform.parent = transform;
					child.transform.localPosition = Vector3.zero;
					
					for(int a = 0; a < child.transform.childCount; ++a)
					{
						Transform t = child.transform.GetChild(a);
						// When two children share a name, the later one replaces the earlier
						// entry.
						relicComponents[t.name] = t;
					}
				}
			}
		}
	}
}
