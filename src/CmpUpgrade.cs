/*
 * One upgrade button in an upgrade list. Init looks up the UpgradeDef by id, remembers the owning
 * subscreen, sets the icon from the lowercased upgrade name and draws the unselected state. Click
 * acts only when that subscreen is exactly a SubScreenUpgrades: it sets that screen's
 * SelectedUpgrade and plays a sound. SetSelected tints and raises the button and refreshes the
 * level label and the notice dot.
 */
using UnityEngine;

public class CmpUpgrade : MonoBehaviour
{
    UILabel labelName;
	UISprite spriteIcon;
	UISprite spriteNotif;
    ButtonNGUI button;
    public UpgradeDef upgrade;
    GameSubScreen subScreen;

    // Use this for initialization
    void Awake()
    {
        this.labelName = this.transform.Find("labelName").GetComponent<UILabel>();
        this.spriteIcon = this.transform.Find("spriteIcon").GetComponent<UISprite>();
        this.spriteNotif = this.transform.Find("spriteNotif").GetComponent<UISprite>();

        button = this.spriteIcon.gameObject.GetComponent<ButtonNGUI>();
        button.ClickCallback = this.Click;
        this.spriteNotif.alpha = 0.0f;

    }

    public void Init(int _id, GameSubScreen _subscreen = null)
    {
        this.upgrade = UpgradeData.GetDefByID(_id);
        this.subScreen = _subscreen;
        // Secret upgrades get no icon, and SetSelected hides their level and notice as well.
        this.spriteIcon.spriteName = this.upgrade.upgrade == eUpgrades.Secret ? string.Empty : "upgradeIcon_" + this.upgrade.upgrade.ToString().ToLower();
        this.SetSelected(false);
    }

    private void Click()
    {
        // GetType equality also rejects subclasses of SubScreenUpgrades. When Init was given no
        // subscreen, clicks do nothing.
        if (this.subScreen != null && this.subScreen.GetType() == typeof(SubScreenUpgrades))
        {
            (this.subScreen as SubScreenUpgrades).SelectedUpgrade = this.upgrade;
            SoundManager.Instance.Play2DSound(eSFX.UI_MenuNeg);
        }


    }

    public void SetSelected(bool isSelected)
    {
        this.spriteIcon.color = isSelected ? TinyUtils.HexToColor("D3FFF7FF") : Color.white;
        // A level of 3 shows "Lv. 3". Level 0 shows an empty label.
        this.labelName.text = this.upgrade.GetLevel() > 0 && this.upgrade.upgrade != eUpgrades.Secret ? "Lv. " + this.upgrade.GetLevel() : string.Empty;
        int offset = isSelected ? 35 : 0;
        transform.localPosition = new Vector3(transform.localPosition.x, offset, 0.0f);

        // The notice dot is shown only when CanUpgrade is true.
        this.spriteNotif.alpha = (this.upgrade.CanUpgrade() && this.upgrade.upgrade != eUpgrades.Secret) ? 1 : 0;
    }
}
