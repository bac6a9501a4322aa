/*
 * Draws one build-pattern tile. Init looks up the pattern by id and draws it unselected.
 * SetSelected redraws its tint, level text, upgrade dot, icon and raised position. A click hands
 * the pattern to the forge subscreen as its selected pattern.
 */
using UnityEngine;

public class CmpPattern : MonoBehaviour
{
    private UILabel labelName;
    private UISprite spriteIcon;
    private UISprite spriteNotif;
    private ButtonNGUI button;

    public BuildPatternDef pattern;
    private GameSubScreen subScreen;

    void Awake()
    {
        labelName = transform.Find("labelName").GetComponent<UILabel>();
        spriteIcon = transform.Find("spriteIcon").GetComponent<UISprite>();
        spriteNotif = transform.Find("spriteNotif").GetComponent<UISprite>();
        button = spriteIcon.gameObject.GetComponent<ButtonNGUI>();
        button.ClickCallback = Click;
    }
    public void Init(int _id, GameSubScreen _subscreen = null)
    {
        pattern = BuildPatterns.GetDefByID(_id);
        subScreen = _subscreen;
        SetSelected(false);
    }
    void Click()
    {
        // Clicks act only when the owner's type is exactly SubScreenForge; with no subscreen the
        // tile is display only.
        if (subScreen != null && subScreen.GetType() == typeof(SubScreenForge))
        {
            (subScreen as SubScreenForge).SelectedPattern = pattern;
            SoundManager.Instance.Play2DSound(eSFX.UI_MenuNeg);
        }
    }

    public void SetSelected(bool isSelected)
    {
        // The tint is set in two passes: grey for a pattern at level 0, then the selection tint
        // replaces either colour.
        spriteIcon.color = pattern.GetLevel() > 0 ? Color.white : new Color(0.3f, 0.3f, 0.3f);
        spriteIcon.color = isSelected ? TinyUtils.HexToColor("D3FFF7FF") : spriteIcon.color;
        labelName.text = pattern.GetLevel() > 0 ? ("Lv. " + pattern.GetLevel()) : string.Empty;
        labelName.color = pattern.IsMaxed ? TinyUtils.HexToColor(C.UIColors[(int)eUIColors.Orange]) : Color.white;
        spriteNotif.gameObject.SetActive(pattern.CanUpgrade);

        // The Item subtype uses the misc mystery icon; other subtypes use their lower-cased name.
        string patternSubtypeName = pattern.subType == eSubTypes.Item ? "misc" : pattern.subType.ToString().ToLower();
        // The real icon appears once the player has any blueprints or a level above 0; otherwise
        // the subtype's mystery icon is shown.
        string patternIDSprite = (pattern.GetBlueprints() > 0) || pattern.GetLevel() > 0 ? pattern.ID.ToString() : "mystery_" + patternSubtypeName;
        spriteIcon.spriteName = "patternIcon_" + patternIDSprite;

        // A selected tile rises 35 units; x is kept and z is set to 0.
        float selectedOffset = isSelected ? 35 : 0;
        transform.localPosition = new Vector3(transform.localPosition.x, selectedOffset, 0);
    }
}
