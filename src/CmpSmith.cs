/*
 * Drives one smith slot in a list. Awake finds the child labels and sprites and routes the icon's
 * button to Click. Init loads the SmithyDef by id and computes smithySeen, which is true for a
 * smith with a level above zero whose save entry in smithySeen is still 0. SetSelected redraws the
 * slot from that state and writes 1 into the save entry once such a smith is selected.
 */
using UnityEngine;

public class CmpSmith : MonoBehaviour
{
    private UILabel labelName;
    private UILabel labelEquip;
    private UISprite spriteIcon;
    private UISprite spriteNotif;
    private ButtonNGUI button;

    public SmithyDef smith;
    private GameSubScreen subScreen;
    public bool smithySeen;

    void Awake()
    {
        labelName = transform.Find("labelName").GetComponent<UILabel>();
        labelEquip = transform.Find("labelEquipped").GetComponent<UILabel>();
        spriteIcon = transform.Find("spriteIcon").GetComponent<UISprite>();
        spriteNotif = transform.Find("spriteNotif").GetComponent<UISprite>();

        button = spriteIcon.gameObject.GetComponent<ButtonNGUI>();
        button.ClickCallback = Click;
    }

    public void Init(int _id, GameSubScreen _subscreen = null)
    {
        smith = SmithyData.GetDefByID(_id);
        subScreen = _subscreen;
        smithySeen = (SaveManager.ActivePlayer.smithySeen[smith.id] == 0 && smith.GetLevel() > 0);
        SetSelected(false);
        labelName.text = string.Empty;
    }

    public void Click()
    {
        if (subScreen != null)
        {
            if (subScreen.GetType() == typeof(SubScreenSmiths))
            {
                (subScreen as SubScreenSmiths).SelectedSmith = smith;
                // Recomputed here because SetSelected changes only the save entry and not this
                // field; the notification sprite shows the new value on the next SetSelected call.
                smithySeen = (SaveManager.ActivePlayer.smithySeen[smith.id] == 0 && smith.GetLevel() > 0);
                SoundManager.Instance.Play2DSound(eSFX.UI_MenuNeg, 1f, 1f, 0, 0, 0f);
            }
        }
    }

    public void SetSelected(bool isSelected)
    {
        // Level 0 smiths are grayed at 0.6 and get the mystery icon; a selected slot overrides
        // either tint with the highlight color.
        spriteIcon.color = (smith.GetLevel() > 0) ? Color.white : new Color(0.6f, 0.6f, 0.6f);
        spriteIcon.color = (isSelected == true) ? TinyUtils.HexToColor("D3FFF7FF") : spriteIcon.color;
        labelEquip.gameObject.SetActive(smith.IsEquipped);
        spriteIcon.spriteName = smith.GetLevel() > 0 ? "smithIcon_" + smith.id.ToString() : "smithIcon_mystery";

        if (isSelected == true && smith.GetLevel() > 0 && SaveManager.ActivePlayer.smithySeen[smith.id] == 0)
        {
            SaveManager.ActivePlayer.smithySeen[smith.id] = 1;
        }

        // A selected slot is lifted 35 local units; x is kept and z is reset to 0.
        float yPosition = (isSelected == true) ? 35 : 0;
        transform.localPosition = new Vector3(transform.localPosition.x, yPosition, 0);
        spriteNotif.gameObject.SetActive(smithySeen);
    }
}
