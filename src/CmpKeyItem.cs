/*
 * Draws one key-item row from its definition. While GetStatus is 0, the row shows ???, the unlock
 * hint and a near-black icon. Otherwise it shows the upper-cased name, the description and a white
 * icon.
 */
using UnityEngine;

public class CmpKeyItem : MonoBehaviour
{
    private UILabel labelName;
    private UILabel labelDesc;
    private UISprite spriteIcon;
    private KeyItemDef Def;

    void Awake()
    {
        labelName = transform.Find("labelName").GetComponent<UILabel>();
        labelDesc = transform.Find("labelDesc").GetComponent<UILabel>();
        spriteIcon = transform.Find("spriteIcon").GetComponent<UISprite>();
    }

    public void Init(KeyItemDef _def)
    {
        Def = _def;
        Refresh();
    }

    public void Refresh()
    {
        labelName.text = Def.GetStatus() == 0 ? "???" : Def.name.ToUpper();
        labelDesc.text = Def.GetStatus() == 0 ? Def.unlockText : Def.desc;
        // The icon is always the real item's sprite, from the keyItem enum name; only the dark
        // tint hides it while locked.
        spriteIcon.spriteName = "keyItemIcon_" + Def.keyItem.ToString();
        spriteIcon.color = Def.GetStatus() == 0 ? new Color(0.1f, 0.1f, 0.1f) : Color.white;
    }
}
