/*
 * One equipment slot on the relics subscreen. Init reads the relic id saved for its slot type and
 * shows that relic's icon, or a blank for an empty slot. A click stores the slot type as the
 * subscreen's selected slot. The highlight changes only through SetSelected.
 */
using UnityEngine;

public class CmpRelicSlot: MonoBehaviour
{
    private eRelicSlots slotType;
    private UISprite spriteIcon;
    private UISprite spriteSelected;
    private ButtonNGUI button;
    private RelicDef relic;

    void Awake()
    {
        spriteIcon = transform.Find("spriteIcon").GetComponent<UISprite>();
        spriteSelected = transform.Find("spriteSelected").GetComponent<UISprite>();
        button = GetComponentInChildren<ButtonNGUI>();

        button.ClickCallback = Select;
    }

    public CmpRelicSlot Init(eRelicSlots _slotType)
    {
        slotType = _slotType;
        // The enum value is also the index into equippedRelics, where -1 marks an empty slot.
        int slotIndex = (int)slotType;

        int[] equipped = SaveManager.ActivePlayer.equippedRelics;
        if (equipped[slotIndex] != -1)
        {
            relic = RelicData.GetDefByID(equipped[slotIndex]);
        }
        else
            relic = null;

        spriteIcon.spriteName = relic != null ? "relicIcon_" + relic.id.ToString() : string.Empty;

        // Returns itself so creation and Init can be chained.
        return this;
    }

    void Select()
    {
        ((UIManager.Instance.SubScreens[(int)eSubscreen.Relics] as SubScreenRelics)).SelectedSlot = slotType;
    }

    public void SetSelected(bool isOn)
    {
        spriteSelected.gameObject.SetActive(isOn);
    }
}
