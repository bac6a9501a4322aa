/*
 * Draws one relic tile for the relics subscreen. Init looks up the relic by id and draws it
 * unselected. A click makes the relic the subscreen's selection. SetSelected redraws the tint,
 * equipped tag, icon, level, new-relic dot and raised position. Selecting an unlocked relic also
 * records it as seen in the active player's save.
 */
using UnityEngine;

public class CmpRelic : MonoBehaviour
{
    private UILabel labelName;
    private UILabel labelEquipped;
    private UISprite spriteIcon;
    private UISprite spriteNotif;
    private ButtonNGUI button;

    public RelicDef relic;
    private GameSubScreen subScreen;

    void Awake()
    {
        labelName = transform.Find("labelName").GetComponent<UILabel>();
        labelEquipped = transform.Find("labelEquipped").GetComponent<UILabel>();
        spriteIcon = transform.Find("spriteIcon").GetComponent<UISprite>();
        spriteNotif = transform.Find("spriteNotif").GetComponent<UISprite>();
        button = spriteIcon.gameObject.GetComponent<ButtonNGUI>();
        button.ClickCallback = Click;
    }

    public void Init(int _id, GameSubScreen _subscreen = null)
    {
        relic = RelicData.GetDefByID(_id);
        subScreen = _subscreen;
        SetSelected(false);
    }
    void Click()
    {
        // Clicks act only when the owner's type is exactly SubScreenRelics.
        if (subScreen != null && subScreen.GetType() == typeof(SubScreenRelics))
        {
            (subScreen as SubScreenRelics).SelectedRelic = relic;
            SoundManager.Instance.Play2DSound(eSFX.UI_MenuNeg);
        }
    }
    public void SetSelected(bool isSelected)
    {
        spriteIcon.color = isSelected ? TinyUtils.HexToColor("D3FFF7FF") : Color.white;
        labelEquipped.gameObject.SetActive(relic.IsEquipped);
        spriteIcon.spriteName = relic.IsUnlocked ? "relicIcon_" + relic.id.ToString() : "relicIcon_mystery";
        // Level text appears only for relics with more than one level and a level above 0, for
        // example "Lv. 2".
        labelName.text = ((relic.GetLevel() > 0 && relic.MaxLevel > 1) ? ("Lv. " + relic.GetLevel()) : string.Empty);

        // Each selected redraw of an unlocked relic increments its seen counter; only whether the
        // counter is zero matters below.
        if (isSelected && relic.IsUnlocked)
            SaveManager.ActivePlayer.relicSeen[relic.id]++;
        // The dot marks unlocked relics that have never been selected.
        spriteNotif.gameObject.SetActive(SaveManager.ActivePlayer.relicSeen[relic.id] == 0 && relic.IsUnlocked);

        // A selected tile rises 35 units; x is kept and z is set to 0.
        float selectedOffset = isSelected ? 35 : 0;
        transform.localPosition = new Vector3(transform.localPosition.x, selectedOffset, 0);
    }
}
