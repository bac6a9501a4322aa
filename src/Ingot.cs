/*
 * Shows an ingot sprite picked from the controller's current build pattern, then steps through
 * that sprite set as a progress value rises. Init loads every sprite in a resource folder named
 * from the pattern's sub type and rarity and shows the object, and SetValue picks a frame from a
 * fraction. Init must run before SetValue, which reads sprites.Length.
 */
using UnityEngine;

public class Ingot : MonoBehaviour 
{
        private SpriteRenderer spriteRenderer;
        private Sprite[] sprites;
        private int spriteIndex;

	private void Awake() 
	{
                spriteRenderer = GetComponentInChildren<SpriteRenderer>();
	}

       public void Init()
       {
                string resourceFile = "ingots/";
                // With no current build pattern nothing is loaded and the object's active state is
                // left unchanged.
                if (GameManager.Instance.Controller.curBuildPattern != null)
                {
                        BuildPatternDef buildPattern = GameManager.Instance.Controller.curBuildPattern;
                        switch (buildPattern.subType)
                        {
                                case eSubTypes.Armor:
                                        resourceFile += "armor_" + (int)buildPattern.rarity;
                                        break;
                                case eSubTypes.Weapon:
                                        resourceFile += "weapon_" + (int)buildPattern.rarity;
                                        break;
                                case eSubTypes.Accessory:
                                        resourceFile += "accessory_" + (int)buildPattern.rarity;
                                        break;
                                default:
                                        resourceFile += "misc_" + (int)buildPattern.rarity;
                                        break;
                        }

                        // The path is lowercased, so a Weapon pattern with rarity 2 loads from
                        // "ingots/weapon_2".
                        sprites = Resources.LoadAll<Sprite>(resourceFile.ToLower());

                        spriteIndex = 0;
                        if (sprites != null && sprites.Length > 0)
                                spriteRenderer.sprite = sprites[spriteIndex];
                        gameObject.SetActive(true);
                }
        }

        public void SetValue(float value)
        {
                spriteIndex = 0;
                for (int i = 0; i < sprites.Length; ++i)
                {
                        // The last frame whose threshold i/Length is reached wins: with 4 sprites
                        // and value 0.6, thresholds 0, 0.25 and 0.5 pass, giving index 2.
                        if (value >= ((float)i / sprites.Length))
                                spriteIndex = i;
                }
                
                if (sprites != null && spriteIndex < sprites.Length)
                        spriteRenderer.sprite = sprites[spriteIndex];
                // Reaching 1 or more hides the ingot.
                if (value >= 1.0f)
                        gameObject.SetActive(false);
        }
}
