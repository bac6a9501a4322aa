/*
 * Shows a scene object matching the owned level of one upgrade: it hides its own placeholder
 * sprite, then Init activates it only when the level is above zero and replaces its children with
 * a prefab loaded from the upgrade name and level.
 */
using UnityEngine;

public class EnvObject : MonoBehaviour 
{
	public eUpgrades	upgrade;
	private UpgradeDef upgradeDef;
	
	public EnvObject()
	{
	}
	
	private void Awake()
	{
		GetComponent<SpriteRenderer>().enabled = false;
		transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
	}
	
	public void Init()
	{
		upgradeDef = UpgradeData.Data[(int)upgrade];
		if(upgradeDef != null)
		{
			gameObject.SetActive(upgradeDef.GetLevel() > 0);
			
			// For example, level 2 of an upgrade named Forge gives the path enviro/forge_2.
			string resource = "enviro/" + upgrade.ToString().ToLower() + "_" + upgradeDef.GetLevel();
			if(Resources.Load<GameObject>(resource) != null)
			{
				// Destroy is deferred to the end of the frame, so childCount stays stable inside
				// this loop.
				for(int a = 0, iMax = transform.childCount; a < iMax; ++a)
				{
					Destroy(transform.GetChild(a).gameObject);
				}
				
				GameObject child = Instantiate(Resources.Load<GameObject>(resource), Vector3.zero, Quaternion.identity);
				if(child != null)
				{
					child.name = "obj";
					child.transform.parent = transform;
					child.transform.localPosition = Vector3.zero;
				}
			}
		}
	}
}
