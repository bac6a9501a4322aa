/*
 * Fills one card from a blueprint definition: its name in capitals, its rarity in the rarity
 * colour, the copies found in the active save, an icon chosen by id, and a new badge.
 */
using UnityEngine;

/// <summary>
/// One blueprint card on the Blueprints Found screen.
/// </summary>
public class CmpBlueprintFound : MonoBehaviour
{
    private UILabel labelName;
    private UILabel labelRarity;
    private UILabel labelCount;
    private UISprite spriteIcon;
    private UISprite spriteNew;
    private BuildPatternDef def;

    void Awake()
    {
        labelName = transform.Find("labelName").GetComponent<UILabel>();
        labelRarity = transform.Find("labelRarity").GetComponent<UILabel>();
        labelCount = transform.Find("labelCount").GetComponent<UILabel>();
        spriteIcon = transform.Find("spriteIcon").GetComponent<UISprite>();
        spriteNew = transform.Find("spriteNew").GetComponent<UISprite>();
    }

    public void Init(BuildPatternDef _def)
    {
        def = _def;
        labelName.text = def.name.ToUpper();
        // The rarity enum value indexes C.RarityColors, as in CmpHeaderBlueprintFound.
        labelRarity.text = "[" + C.RarityColors[(int)def.rarity] + "]" + def.rarity.ToString().ToUpper() + "[-]";
        // The count is read from the active save when Init runs, so Init must run again to show
        // new finds.
        labelCount.text = "x" + def.GetBlueprints();
        spriteIcon.spriteName = "patternIcon_" + def.ID;
        // Shown only for a blueprint found once and never forged (level 0).
        spriteNew.gameObject.SetActive(def.IsNewBlueprint);
    }
}
