/*
 * Draws one bonus row. Init keeps the definition, and Refresh redraws the row from it and
 * BonusData. Refresh can be called alone to update the row after the progress or the applied state
 * changes.
 */
using UnityEngine;

/// <summary>
/// One row of the guide book's bonus list: name, description and progress toward the requirement.
/// Bonuses not applied yet are greyed.
/// </summary>
public class CmpBonus : MonoBehaviour
{
    private UILabel labelName;
    private UILabel labelDesc;
    private UILabel labelProgress;
    private UISprite spriteIcon;
    private UISprite spriteCheck;
    private BonusDef def;

    void Awake()
    {
        labelName = transform.Find("labelName").GetComponent<UILabel>();
        labelDesc = transform.Find("labelDesc").GetComponent<UILabel>();
        labelProgress = transform.Find("labelProgress").GetComponent<UILabel>();
        spriteIcon = transform.Find("spriteIcon").GetComponent<UISprite>();
        spriteCheck = transform.Find("spriteCheck").GetComponent<UISprite>();
    }

    public void Init(BonusDef _def)
    {
        def = _def;
        Refresh();
    }

    public void Refresh()
    {
        bool applied = BonusData.IsApplied(def);
        labelName.text = def.name.ToUpper();
        labelDesc.text = def.desc;
        // Progress is capped at the requirement, so a requirement of 10 with progress 14 reads
        // 10/10.
        labelProgress.text = Mathf.Min(def.GetProgress(), def.requirement) + "/" + def.requirement;
        spriteIcon.spriteName = "bonusIcon_" + def.type.ToString();
        // Bonuses not yet applied dim the icon to 30% and the name to 50% grey; applied ones stay
        // white and show the check.
        spriteIcon.color = applied ? Color.white : new Color(0.3f, 0.3f, 0.3f);
        labelName.color = applied ? Color.white : new Color(0.5f, 0.5f, 0.5f);
        spriteCheck.gameObject.SetActive(applied);
    }
}
