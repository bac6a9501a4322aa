/*
 * Plain class, not a component, that wraps the widgets of one relic slot for the private-jet
 * subscreen. A click writes this slot's index and relic into that subscreen. SetSelected shows the
 * highlight only when the subscreen's selected slot equals this slot.
 */
using UnityEngine;

public class CmpPrivateJet
{
    public Transform t;
    public int slotIndex;
    public UISprite spriteIcon;
    public UISprite spriteSelected;
    public ButtonNGUI button;
    public RelicDef relic;
    public GameObject spriteBG;
    public SubScreenPrivateJet subScreen;

    public CmpPrivateJet(Transform t, RelicDef def, int slot)
    {
        spriteIcon = t.Find("spriteIcon").GetComponent<UISprite>();
        spriteSelected = t.Find("spriteSelected").GetComponent<UISprite>();
        spriteBG = t.Find("spriteBG").gameObject;
        button = t.GetComponentInChildren<ButtonNGUI>();

        button.ClickCallback = Select;

        slotIndex = slot;
        relic = def;

        // The subscreen is fetched once at construction, so UIManager must already hold it by
        // then.
        subScreen = UIManager.Instance.SubScreens[(int)eSubscreen.PrivateJet] as SubScreenPrivateJet;
    }

    public void Init()
    {
        // Locked relics show the mystery icon instead of their own.
        spriteIcon.spriteName = relic.IsUnlocked ? "relicIcon_" + relic.id : "relicIcon_mystery";
    }

    public void SetSelected()
    {
        bool isOn = subScreen.SelectedSlot == slotIndex;
        spriteSelected.gameObject.SetActive(isOn);
    }

    public void Select()
    {
        subScreen.SelectedSlot = slotIndex;
        subScreen.SelectedRelic = relic;
    }
}
