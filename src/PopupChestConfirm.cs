/*
 * Shows a confirmation popup for one store chest or crate. Awake finds the child widgets by name
 * and wires the close and buy buttons. Init takes a store item id in parms[0] and fills the reward
 * labels from the details array in C.Settings that matches the item type. It then starts the entry
 * animation. Closing runs SequenceEnd, which slides the panel down before calling Exit. Buy calls
 * Def.Use only when the player has enough gems, so Init must run before Buy.
 */
using UnityEngine;
using System.Collections;

public class PopupChestConfirm : GamePopup
{
    private UIWidget container;
    private UIWidget containerGold;
    private UIWidget containerIron;
    private UIWidget containerBlueprints;
    private UIWidget containerSmithOrbs;
    private UIWidget containerMythicalOrbs;

    private UISprite spriteIcon;
    private UILabel labelName;
    private UILabel labelGold;
    private UILabel labelIron;
    private UILabel labelBlueprints;
    private UILabel labelOrbs;
    private UILabel labelSmythical;
    private UILabel labelBlueprintDesc;
    private UILabel labelCost;
    
    private ButtonNGUI buttonBuy;

    /// <summary>
    /// Set by Init and read later by Buy and by Sequence, so Init must have run before either of
    /// them.
    /// </summary>
    private StoreItemDef Def;

    public override void Awake()
    {
        base.Awake();

        container = transform.Find("containerChest").GetComponent<UIWidget>();
        containerGold = container.transform.Find("containerGold").GetComponent<UIWidget>();
        containerIron = container.transform.Find("containerIron").GetComponent<UIWidget>();
        containerBlueprints = container.transform.Find("containerBlueprint").GetComponent<UIWidget>();
        containerSmithOrbs = container.transform.Find("containerOrbs").GetComponent<UIWidget>();
        containerMythicalOrbs = container.transform.Find("containerSmythical").GetComponent<UIWidget>();
        buttonBuy = container.transform.Find("buttonBuy").GetComponent<ButtonNGUI>();

        spriteIcon = container.transform.Find("spriteIcon").GetComponent<UISprite>();
        labelName = container.transform.Find("labelName").GetComponent<UILabel>();
        labelGold = containerGold.transform.Find("labelAmount").GetComponent<UILabel>();
        labelIron = containerIron.transform.Find("labelAmount").GetComponent<UILabel>();
        labelBlueprints = containerBlueprints.transform.Find("labelAmount").GetComponent<UILabel>();
        labelSmythical = containerMythicalOrbs.transform.Find("labelAmount").GetComponent<UILabel>();
        labelOrbs = containerSmithOrbs.transform.Find("labelAmount").GetComponent<UILabel>();
        labelBlueprintDesc = containerBlueprints.transform.Find("labelDesc").GetComponent<UILabel>();
        labelCost = buttonBuy.transform.Find("labelCost").GetComponent<UILabel>();
        
        // The close button plays the exit animation instead of hiding the popup at once. Exit is
        // called only when that animation ends.
        container.transform.Find("buttonClose").GetComponent<ButtonNGUI>().ClickCallback = Hide;
        buttonBuy.ClickCallback = Buy;
    }

   void Hide()
    {
        StartCoroutine(SequenceEnd());
    }

    void Buy()
    {
        // The gem check is repeated at click time, because buttonBuy.Active only reflects the
        // balance at the moment Init ran. The (int) cast drops any fractional part of the cost
        // before the comparison.
        if (GameManager.Instance.HasResources(eResources.Gems, (int)Def.GetCost()))
            Def.Use();
    }

    public override void Init(params object[] parms)
    {
	    base.Init (parms);

        // parms[0] must be a boxed int. Any other type throws InvalidCastException when it is
        // unboxed.
        Def = StoreItemData.GetDefByID((int)parms[0]);

	    // This zero-filled array is kept only for item types the switch does not match. In that
	    // case every reward row is hidden. The settings arrays that replace it must have at least
	    // eight entries, or the reads below go out of range.
	    int[] details = new int[8];
        string desc = string.Empty;

        switch (Def.itemType)
        {
            case eStoreItemTypes.BlueprintCrate:
                details = C.Settings.bpCrateDetails;
                // The text uses NGUI color markup: [RRGGBB] starts a colored run and [-] ends it.
                // The color is looked up in C.RarityColors by the rarity's enum value.
                desc = "(Up to [" + C.RarityColors[(int)eRarity.Rare] + "]Rare[-] quality)";
                break;
            case eStoreItemTypes.SquireChest:
                details = C.Settings.squireChestDetails;
                desc = "(Can be any Rarity quality)";
                break;
            case eStoreItemTypes.KingChest:
                details = C.Settings.kingChestDetails;
                desc = "([" + C.RarityColors[(int)eRarity.Rare] + "]Rare+[-] with at least [" + C.RarityColors[(int)eRarity.Legendary] + "]1x Legendary[-] Guaranteed)";
                break;
        }

		// The button state is computed once here. It does not change if the gem balance changes
		// while the popup is open.
		buttonBuy.Active = GameManager.Instance.HasResources(eResources.Gems, (int)Def.GetCost());

        spriteIcon.spriteName = "storeItemIcon_" + Def.id;
        labelName.text = Def.name.ToUpper();
        // Layout of details: [0]-[1] gold range, [2]-[3] iron range, [4] blueprints, [6] smith
        // orbs, [7] mythical orbs; [5] is not read here.
        labelGold.text = details[0] + " - " + details[1];
        labelIron.text = details[2] + " - " + details[3];
        labelBlueprints.text = "x" + details[4];
        labelOrbs.text = "x" + details[6];
        labelSmythical.text = "x" + details[7];
        labelBlueprintDesc.text = desc;
        labelCost.text = Def.GetCost().ToString();

		// Uses the same affordability check as the button, so the price shows white when the item
		// can be bought and red otherwise.
		labelCost.color = GameManager.Instance.HasResources(eResources.Gems, (int)Def.GetCost()) ? Color.white : Color.red;

        // Each row appears only when its first value is positive. For example, a gold range of 0 -
        // 50 has details[0] = 0, so the gold row stays hidden even though its upper bound is 50.
        containerGold.gameObject.SetActive(details[0] > 0);
        containerIron.gameObject.SetActive(details[2] > 0);
        containerBlueprints.gameObject.SetActive(details[4] > 0);
        containerSmithOrbs.gameObject.SetActive(details[6] > 0);
        containerMythicalOrbs.gameObject.SetActive(details[7] > 0);
        
	    StartCoroutine(Sequence());
    }

    IEnumerator Sequence()
    {
        // Places the panel 800 units below and makes it and every row transparent before any tween
        // starts. This keeps nothing from showing at its final state for a frame.
        container.transform.localPosition = new Vector3(0f, -800f, 0f);
        container.alpha = 0f;

        containerBlueprints.alpha = 0f;
        containerGold.alpha = 0f;
        containerIron.alpha = 0f;
        containerMythicalOrbs.alpha = 0f;
        containerSmithOrbs.alpha = 0f;

        // Crates place the blueprint row at y 34; chests place it at y 104.
        containerBlueprints.transform.localPosition = Def.itemType == eStoreItemTypes.BlueprintCrate ? new Vector3(92f, 34f, 0f) : new Vector3(92f, 104f, 0f);

        // The panel slides up and fades in over 0.25s. At 0.2s the rows start popping in at 0.125s
        // intervals, in the order blueprints, smith orbs, mythical orbs, gold, iron. Each row
        // fades in over 0.125s while shrinking from 1.25x to 1x over 0.25s. Iron therefore starts
        // at 0.7s and ends at 0.95s. Rows deactivated in Init are still tweened but stay hidden.
        StartCoroutine(TinyUtils.Move(container.transform, new Vector3(0f, -800f, 0f), new Vector3(0f, 0f, 0f), 0.25f, AnimCurves.Instance.animCurves[(int)eAnimCurves.ExpoOut]));
        StartCoroutine(TinyUtils.Fade(container, 0f, 1f, 0.25f));
        yield return new WaitForSeconds(0.2f);
        StartCoroutine(TinyUtils.Fade(containerBlueprints, 0f, 1f, 0.125f));
        StartCoroutine(TinyUtils.Scale(containerBlueprints.transform, new Vector3(1.25f,1.25f,1.25f), new Vector3(1.0f, 1.0f, 1.0f), 0.25f, AnimCurves.Instance.animCurves[(int)eAnimCurves.CurveSqrt]));
        yield return new WaitForSeconds(0.125f);
        StartCoroutine(TinyUtils.Fade(containerSmithOrbs, 0f, 1f, 0.125f));
        StartCoroutine(TinyUtils.Scale(containerSmithOrbs.transform, new Vector3(1.25f, 1.25f, 1.25f), new Vector3(1.0f, 1.0f, 1.0f), 0.25f, AnimCurves.Instance.animCurves[(int)eAnimCurves.CurveSqrt]));
        yield return new WaitForSeconds(0.125f);
        StartCoroutine(TinyUtils.Fade(containerMythicalOrbs, 0f, 1f, 0.125f));
        StartCoroutine(TinyUtils.Scale(containerMythicalOrbs.transform, new Vector3(1.25f, 1.25f, 1.25f), new Vector3(1.0f, 1.0f, 1.0f), 0.25f, AnimCurves.Instance.animCurves[(int)eAnimCurves.CurveSqrt]));
        yield return new WaitForSeconds(0.125f);
        StartCoroutine(TinyUtils.Fade(containerGold, 0f, 1f, 0.125f));
        StartCoroutine(TinyUtils.Scale(containerGold.transform, new Vector3(1.25f, 1.25f, 1.25f), new Vector3(1.0f, 1.0f, 1.0f), 0.25f, AnimCurves.Instance.animCurves[(int)eAnimCurves.CurveSqrt]));
        yield return new WaitForSeconds(0.125f);
        StartCoroutine(TinyUtils.Fade(containerIron, 0f, 1f, 0.125f));
        StartCoroutine(TinyUtils.Scale(containerIron.transform, new Vector3(1.25f, 1.25f, 1.25f), new Vector3(1.0f, 1.0f, 1.0f), 0.25f, AnimCurves.Instance.animCurves[(int)eAnimCurves.CurveSqrt]));
        
        yield return new WaitForSeconds(0.25f);
    }

    IEnumerator SequenceEnd()
    {
        // Reverses the entry: the panel slides down and fades out over 0.25s. Exit runs after the
        // same 0.25s.
        StartCoroutine(TinyUtils.Move(container.transform, new Vector3(0f, 0f, 0f), new Vector3(0f, -800f, 0f), 0.25f, AnimCurves.Instance.animCurves[(int)eAnimCurves.ExpoOut]));
        StartCoroutine(TinyUtils.Fade(container, 1f, 0f, 0.25f));
        
        yield return new WaitForSeconds(0.25f);
        Exit();
    }
}
