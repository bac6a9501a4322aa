/*
 * Plays a chest-opening reveal and grants the chest's contents. Init maps the item type to a chest
 * name, a gem price and a settings details array, starts Sequence, which calls Reset and SetReward
 * to roll the amounts, and then calls Reward. Reward pays each roll once, guarded by the rewarded
 * flag that Reset clears. It grants blueprints through weighted choices, then gold or gems, iron
 * and two orb counts, and saves. Buy spends gems and re-runs Init for the same type. ButtonClose
 * pays any unpaid roll before closing.
 */
using UnityEngine;
using System.Collections;

public class PopupOpenChest : GamePopup
{
	/// <summary>
	/// Read from parms[0] in Init. It chooses the chest name, price, details array, displayed name
	/// and colour, and the blueprint type pool in Reward.
	/// </summary>
	eStoreItemTypes itemType;

	UIWidget anchorBottom;
	UIWidget containerButton;
	UIWidget containerButtonBuy;
	UIWidget containerChest;
	UIWidget containerContents;
	UIWidget containerGold;
	UIWidget containerIron;
	UIWidget containerBlueprints;
	UIWidget containerOrbs;
	UIWidget containerSmythical;
	UIWidget containerDesc;
	UILabel labelGold;
	UILabel labelIron;
	UILabel labelBlueprints;
	UILabel labelOrbs;
	UILabel labelSmythical;
	UILabel labelName;
	UILabel labelCost;
	UIObject oLabelGold;
	UIObject oLabelIron;
	UIObject oLabelBlueprints;
	UIObject oLabelOrbs;
	UIObject oLabelSmythical;
	AnimatedSprite spriteChest;
	AnimatedSprite spriteOpen;
	AnimatedSprite spriteAppear;
	AnimatedSprite spriteOpenrays;
	UISprite spriteRays;
	
	int gold;
	int iron;
	int blueprints;
	int blueprintLegendary;
	int orbs;
	int smythical;
	string chestName;
	/// <summary>
	/// Set once the current roll is paid, and cleared by Reset for each new roll. Because of it,
	/// the Reward call in ButtonClose grants nothing twice.
	/// </summary>
	bool rewarded;
	/// <summary>
	/// Gem price taken from store data in Init. It is not set for StarterPackage, whose buy button
	/// Reset hides.
	/// </summary>
	int buyCost;
	/// <summary>
	/// True when details[8] is 1. The gold amount is then credited as gems, and the gold row shows
	/// the gem icon.
	/// </summary>
	bool gemInsteadGold;

	ButtonNGUI buttonBuy;
	ButtonNGUI buttonCollect;

	/// <summary>
	/// Layout as read by SetReward and Init: [0] and [1] give the gold range, [2] and [3] the iron
	/// range, [4] plus [5] the blueprint total (of which [5] are forced to type 5), [6] and [7] the
	/// two orb counts, and [8] the gem flag.
	/// </summary>
	int[] details = new int[]{};

	public override void Awake ()
	{
		base.Awake ();
		anchorBottom = transform.Find("AnchorBottom").GetComponent<UIWidget>();
		containerButton = anchorBottom.transform.Find("containerButton").GetComponent<UIWidget>();
		containerButtonBuy = anchorBottom.transform.Find("containerButtonBuy").GetComponent<UIWidget>();
		containerChest = transform.Find("containerChest").GetComponent<UIWidget>();
		containerContents = transform.Find("containerContents").GetComponent<UIWidget>();
		containerGold = containerContents.transform.Find("containerGold").GetComponent<UIWidget>();
		containerIron = containerContents.transform.Find("containerIron").GetComponent<UIWidget>();
		containerBlueprints = containerContents.transform.Find("containerBlueprint").GetComponent<UIWidget>();
		containerOrbs = containerContents.transform.Find("containerOrbs").GetComponent<UIWidget>();
		containerSmythical = containerContents.transform.Find ("containerSmythicalOrbs").GetComponent<UIWidget>();
		containerDesc = containerContents.transform.Find("containerDesc").GetComponent<UIWidget>();
		labelGold = containerGold.transform.Find("label").GetComponent<UILabel>();
		labelIron = containerIron.transform.Find("label").GetComponent<UILabel>();
		labelBlueprints = containerBlueprints.transform.Find("label").GetComponent<UILabel>();
		labelOrbs = containerOrbs.transform.Find("label").GetComponent<UILabel>();
		labelSmythical = containerSmythical.transform.Find("label").GetComponent<UILabel>();
		labelName = transform.Find("labelName").GetComponent<UILabel>();
		labelCost = containerButtonBuy.transform.Find("buttonBuy").Find("labelCost").GetComponent<UILabel>();
		oLabelGold = labelGold.GetComponent<UIObject>();
		oLabelIron = labelIron.GetComponent<UIObject>();
		oLabelBlueprints = labelBlueprints.GetComponent<UIObject>();
		oLabelOrbs = labelOrbs.GetComponent<UIObject>();
		oLabelSmythical = labelSmythical.GetComponent<UIObject> ();
		spriteChest = containerChest.transform.Find("spriteChest").GetComponent<AnimatedSprite>();
		spriteOpen = containerChest.transform.Find("fx_open").GetComponentInChildren<AnimatedSprite>();
		spriteAppear = containerChest.transform.Find("fx_appear").GetComponentInChildren<AnimatedSprite>();
		spriteOpenrays = containerChest.transform.Find("fx_openrays").GetComponentInChildren<AnimatedSprite>();
		spriteRays = containerChest.transform.Find("fx_rays").GetComponent<UISprite>();

		buttonBuy = containerButtonBuy.transform.Find("buttonBuy").GetComponent<ButtonNGUI>();
		buttonCollect = containerButton.transform.Find("buttonOkay").GetComponent<ButtonNGUI>();

		// Collecting closes through ButtonClose, which pays out before the popup is removed.
		containerButton.GetComponentInChildren<ButtonNGUI>().ClickCallback = ButtonClose;
		buttonBuy.ClickCallback = Buy;
	}

	public override void Init (object[] parms)
	{
		base.Init (parms);

		itemType = (eStoreItemTypes)((int)parms[0]);
		
		// When the optional second parameter is true, the buy container is hidden. Without it, the
		// value defaults to false.
		bool doNotReward = parms.Length > 1 ? (bool)parms[1] : false;
		
		// StoreItemData entries 11, 12 and 13 give the gem prices of the three buyable chests. The
		// details array chosen here drives every amount that SetReward rolls.
		switch(itemType)
		{
		case eStoreItemTypes.BlueprintCrate:
			chestName = "blueprint";
			buyCost = (int)StoreItemData.Data[11].GetCost();
			details = C.Settings.bpCrateDetails;
			break;
		case eStoreItemTypes.SquireChest:
			chestName = "squire";
			buyCost = (int)StoreItemData.Data[12].GetCost();
			details = C.Settings.squireChestDetails;
			break;
		case eStoreItemTypes.KingChest:
			chestName = "king";
			buyCost = (int)StoreItemData.Data[13].GetCost();
			details = C.Settings.kingChestDetails;
			break;
		case eStoreItemTypes.StarterPackage:
			chestName = "starter";
			details = C.Settings.starterPackageDetails;
			break;
		}
		
		if(doNotReward)
		{
			containerButtonBuy.gameObject.SetActive(false);
		}
		
		// This has to be set before Sequence starts, because Reset reads it to choose the gold
		// row's icon.
		gemInsteadGold = details[8] == 1;
		
		// Stops a reveal still running from a previous roll, for example when Buy re-enters Init
		// mid-animation, so two Sequences never animate the same widgets.
		StopAllCoroutines();

		// StartCoroutine runs Sequence up to its first yield right away. Reset and SetReward have
		// therefore rolled the new amounts and cleared rewarded before the Reward call below pays
		// them.
		StartCoroutine(Sequence());

		Reward();
	}

	void Buy()
	{
		// Acts only when the gem balance covers buyCost. It then deducts the price and re-enters
		// Init with just the type, which rolls, pays and replays a new chest.
		if(GameManager.Instance.HasResources(eResources.Gems, buyCost))
		{
			GameManager.Instance.ModifyResources(eResources.Gems, -buyCost, true);
			Init(new object[]{(int)itemType});
		}
	}

	void ButtonClose()
	{
		// Does nothing if Init has already paid this roll.
		Reward();

		UIManager.Instance.SetSubscreen(eSubscreen.None);

		UIManager.Instance.RemovePopup();
		Exit();
	}

	void Reward()
	{
		if(!rewarded)
		{
			rewarded = true;
			
			// Each blueprint gets its own weighted type roll.
			for(int i = 0; i < blueprints; i++)
			{
				// Default pool used by SquireChest and StarterPackage: six types weighted
				// 500:250:100:50:25:10, which total 935, so type 0 comes up about 53% of the time.
				int[] types = new int[]{0, 1, 2, 3, 4, 5};
				int[] rates = new int[]{500, 250, 100, 50, 25, 10};
				
				int type = 0;
				
				switch(itemType)
				{
				// BlueprintCrate narrows the pool to types 0–2 (weights total 175, type 0 about
				// 57%). KingChest narrows it to types 2–5 (weights total 185).
				case eStoreItemTypes.BlueprintCrate:
					types = new int[]{0, 1, 2};
					rates = new int[]{100, 50, 25};
					break;
				case eStoreItemTypes.KingChest:
					types = new int[]{2, 3, 4, 5};
					rates = new int[]{100, 50, 25, 10};
					break;
				}
				
				type = TinyUtils.GetWeightedChoice(types, rates);
				
				// The first blueprintLegendary rolls are replaced by type 5. For example,
				// details[4]=2 and details[5]=1 give three blueprints: i=0 is forced to 5, and i=1
				// and i=2 keep their weighted types.
				if(i < blueprintLegendary)
				{
					type = 5;
				}
				
				// The two calls differ only in the final flag, which is true only for
				// StarterPackage.
				if(itemType == eStoreItemTypes.StarterPackage)
				{
					GameManager.Instance.ChooseReward(new GameReward[]{new GameReward(eRewards.Blueprint, 1, type)}, 1, Vector3.zero, true);
				}
				else
				{
					GameManager.Instance.ChooseReward(new GameReward[]{new GameReward(eRewards.Blueprint, 1, type)}, 1, Vector3.zero, false);
				}
				
				SaveManager.SetStat(eStats.BlueprintsFound, 1f);

			}
			
			// When the gem flag is set, the gold amount is credited to gems instead of gold.
			eResources modifyResource = gemInsteadGold ? eResources.Gems : eResources.Gold;
			
			GameManager.Instance.ModifyResources(modifyResource, gold, false);
			GameManager.Instance.ModifyResources(eResources.Iron, iron, true);
			
			// Both orb counts are added straight onto the active player's save fields, and the
			// save is then written to disk once, after all grants.
			SaveManager.ActivePlayer.smithRollsRare += smythical;
			
			SaveManager.ActivePlayer.smithRolls += orbs;

			SaveManager.SaveDataToDisk();
		}
	}

	void Reset()
	{
		// Clearing the flag here lets Reward pay a fresh roll after Buy.
		rewarded = false;

		SetReward();

		// Each later line overrides the name only for its own type. BlueprintCrate, or any type
		// not listed, keeps "BLUEPRINT CRATE". The colour follows the same pattern, staying white
		// unless the chest is a king or squire chest.
		labelName.text = "BLUEPRINT CRATE";

		labelName.text = itemType == eStoreItemTypes.KingChest ? "KING'S CHEST" : labelName.text;
		labelName.text = itemType == eStoreItemTypes.SquireChest ? "SQUIRE CHEST" : labelName.text;
		labelName.text = itemType == eStoreItemTypes.StarterPackage ? "CARE PACKAGE" : labelName.text;

		labelName.color = Color.white;
		labelName.color = itemType == eStoreItemTypes.KingChest ? TinyUtils.HexToColor(C.UIColors[(int)eUIColors.textColor5]) : labelName.color;
		labelName.color = itemType == eStoreItemTypes.SquireChest ? TinyUtils.HexToColor(C.UIColors[(int)eUIColors.Orange]) : labelName.color;

		labelCost.text = buyCost.ToString();

		// Checked only when Reset runs. If gems fall short of buyCost, the price shows in red and
		// the buy button is inactive.
		labelCost.color = GameManager.Instance.HasResources(eResources.Gems, buyCost) ? Color.white : Color.red;

		buttonBuy.Active = GameManager.Instance.HasResources(eResources.Gems, buyCost);

		buttonBuy.gameObject.SetActive(itemType != eStoreItemTypes.StarterPackage);

		// StarterPackage has no buy button, so the collect button moves from x 144 to the centre.
		buttonCollect.transform.localPosition = itemType == eStoreItemTypes.StarterPackage ? new Vector3(0f, 93f, 0f) : new Vector3(144f, 93f, 0f);

		containerGold.GetComponentInChildren<UISprite>().spriteName = gemInsteadGold ? "icon_gems" : "icon_gold";

		// Hides every effect and parks the chest at y -600 with its container off, so each replay
		// starts from the same blank state.
		spriteAppear.Alpha = 0f;
		spriteRays.alpha = 0f;
		spriteOpen.Alpha = 0f;
		spriteOpenrays.Alpha = 0f;
		spriteRays.transform.localScale = new Vector3(1f, 1f, 1f);

		containerButton.transform.localPosition = new Vector3(0f, -250f, 0f);
		containerButtonBuy.transform.localPosition = new Vector3(0f, -250f, 0f);

		containerChest.gameObject.SetActive(false);
		containerChest.transform.localPosition = new Vector3(0f, -600f, 0f);
		containerContents.alpha = 0f;
		containerGold.alpha = 0f;
		containerIron.alpha = 0f;
		containerBlueprints.alpha = 0f;
		containerOrbs.alpha = 0f;
		containerSmythical.alpha = 0f;
		// Parked at x 700, the from-value of its Move in Sequence.
		containerDesc.transform.localPosition = new Vector3(700f, 286f, 0f);
	}

    void SetReward()
    {
        // Unity's integer Random.Range excludes the maximum, so details[0]=10 and details[1]=20
        // give a gold amount from 10 to 19.
        gold = UnityEngine.Random.Range(details[0], details[1]);
        iron = UnityEngine.Random.Range(details[2], details[3]);
        // The total includes the legendary ones. blueprintLegendary tells Reward how many of the
        // rolls to force to type 5.
        blueprints = details[4] + details[5];
        blueprintLegendary = details[5];
        orbs = details[6];
        smythical = details[7];

        // The sprite path comes from chestName, for example treasurechest_king. Setting frame 0
        // rewinds the chest, so spriteChest.Play later animates it from the start.
        spriteChest.SetSprite("chests/shop/treasurechest_" + chestName);
        spriteChest.Alpha = 1f;
        spriteChest.SetFrame(0);
    }

	IEnumerator Sequence()
	{
		Reset();

		// The name fades in over 0.1 s, a second Fade call takes it back from 1 to 0, and it
		// shrinks from scale 1.3 to 1.
		StartCoroutine(TinyUtils.Fade(labelName, 0f, 1f, 0.1f));
		StartCoroutine(TinyUtils.Fade(labelName, 1f, 0f, 0.1f, null, false, 0.6f));
		StartCoroutine(TinyUtils.Scale(labelName.transform, new Vector3(1.3f, 1.3f, 1.3f), new Vector3(1f, 1f, 1f), 0.25f, AnimCurves.Instance.animCurves[(int)eAnimCurves.CurveSqrt]));

		yield return new WaitForSeconds(0.4f);

		containerChest.gameObject.SetActive(true);

		yield return new WaitForSeconds(0.2f);
		
		spriteAppear.Play();

		SoundManager.Instance.Play2DSound(eSFX.ChestSpawn, 1f, 1f);

		yield return new WaitForSeconds(0.15f);

		// The chest pops from 410.5 to 525 and back through two 0.15 s Scale calls. The second
		// call's extra 0.15f argument equals the first call's duration.
		StartCoroutine(TinyUtils.Scale(spriteChest.transform, new Vector3(410.5f, 410.5f, 410.5f), new Vector3(525f, 525f, 525f), 0.15f, AnimCurves.Instance.animCurves[(int)eAnimCurves.ExpoOut]));
		StartCoroutine(TinyUtils.Scale(spriteChest.transform, new Vector3(525f, 525f, 525f), new Vector3(410.5f, 410.5f, 410.5f), 0.15f, AnimCurves.Instance.animCurves[(int)eAnimCurves.ExpoOut], false, 0.15f));

		// The chest container snaps from its parked y -600 to the centre for the pop, then later
		// slides left to x -225.
		containerChest.transform.localPosition = Vector3.zero;

		yield return new WaitForSeconds(0.5f);

		StartCoroutine(TinyUtils.Move(containerChest.transform, new Vector3(0f, 0f, 0f), new Vector3(-225f, 0f, 0f), 0.25f, AnimCurves.Instance.animCurves[(int)eAnimCurves.ExpoOut]));

		yield return new WaitForSeconds(0.25f);

		spriteChest.Play();
		
		SoundManager.Instance.Play2DSound(eSFX.ChestHit, 1f, 1f);

		yield return new WaitForSeconds(0.15f);
		
		spriteOpen.Play();

		SoundManager.Instance.Play2DSound(eSFX.ChestOpen, 1f, 1f);

		yield return new WaitForSeconds(0.1f);
		
		spriteOpenrays.Play();

		UIManager.Instance.SetCmp(eGameCmps.Confetti);

		yield return new WaitForSeconds(0.1f);

		StartCoroutine(TinyUtils.Scale(spriteRays.transform, new Vector3(1f, 1f, 1f), new Vector3(4f, 4f, 4f), 0.15f, AnimCurves.Instance.animCurves[(int)eAnimCurves.ExpoOut]));
		StartCoroutine(TinyUtils.Fade(spriteRays, 0f, 1f, 0.25f));

		yield return new WaitForSeconds(0.25f);

		containerContents.alpha = 1f;

		yield return new WaitForSeconds(0.15f);

		StartCoroutine(TinyUtils.Move(containerDesc.transform, new Vector3(700f, 286f, 0f), new Vector3(-70f, 286f, 0f), 0.15f, AnimCurves.Instance.animCurves[(int)eAnimCurves.ExpoOut]));

		yield return new WaitForSeconds(0.2f);

		// Each row appears only when its amount is positive. It fades in and slides from x -330 to
		// -230 while its label counts up from 0, staying blank while the rounded value is 0. The
		// gold and iron labels pulse on values divisible by 3, and the other labels pulse on every
		// update.
		if(gold > 0)
		{
			SoundManager.Instance.Play2DSound(eSFX.Coins, 1f, 1f);
			
			StartCoroutine(TinyUtils.Fade(containerGold, 0f, 1f, 0.25f));
			StartCoroutine(TinyUtils.Move(containerGold.transform, new Vector3(-330f, 188f, 0f), new Vector3(-230f, 188f, 0f), 0.25f, AnimCurves.Instance.animCurves[(int)eAnimCurves.ExpoOut]));
			
			StartCoroutine(TinyUtils.IncrementNumber(0f, gold, delegate(float x) { int val = Mathf.RoundToInt(x); labelGold.text = val > 0 ? val.ToString() : string.Empty; if(Mathf.RoundToInt(x)%3 == 0) oLabelGold.SetScaleEffect(0.1f, 0.25f); }, 1f));
		}
		
		if(iron > 0)
		{
			yield return new WaitForSeconds(0.1f);
			
			SoundManager.Instance.Play2DSound(eSFX.IronAwarded, 1f, 1f);
			
			StartCoroutine(TinyUtils.Fade(containerIron, 0f, 1f, 0.25f));
			StartCoroutine(TinyUtils.Move(containerIron.transform, new Vector3(-330f, 98f, 0f), new Vector3(-230f, 98f, 0f), 0.25f, AnimCurves.Instance.animCurves[(int)eAnimCurves.ExpoOut]));
			
			StartCoroutine(TinyUtils.IncrementNumber(0f, iron, delegate(float x) { int val = Mathf.RoundToInt(x); labelIron.text = val > 0 ? val.ToString() : string.Empty; if(Mathf.RoundToInt(x)%3 == 0) oLabelIron.SetScaleEffect(0.1f, 0.25f); }, 1f));
		}
		
		if(blueprints > 0)
		{
			SoundManager.Instance.Play2DSound(eSFX.UI_Pageturn, 1f, 1f);
			
			yield return new WaitForSeconds(0.1f);
			
			StartCoroutine(TinyUtils.Fade(containerBlueprints, 0f, 1f, 0.25f));
			StartCoroutine(TinyUtils.Move(containerBlueprints.transform, new Vector3(-330f, 10f, 0f), new Vector3(-230f, 10f, 0f), 0.25f, AnimCurves.Instance.animCurves[(int)eAnimCurves.ExpoOut]));
			
			StartCoroutine(TinyUtils.IncrementNumber(0f, blueprints, delegate(float x) { int val = Mathf.RoundToInt(x); labelBlueprints.text = val > 0 ? "x" + val.ToString() : string.Empty; if(Mathf.RoundToInt(x)%1 == 0) oLabelBlueprints.SetScaleEffect(0.1f, 0.25f); }, 1f));
		}
		
		if(orbs > 0)
		{
			SoundManager.Instance.Play2DSound(eSFX.SmithOrb, 1f, 1f);
			
			yield return new WaitForSeconds(0.1f);
			
			StartCoroutine(TinyUtils.Fade(containerOrbs, 0f, 1f, 0.25f));
			StartCoroutine(TinyUtils.Move(containerOrbs.transform, new Vector3(-330f, -86f, 0f), new Vector3(-230f, -86f, 0f), 0.25f, AnimCurves.Instance.animCurves[(int)eAnimCurves.ExpoOut]));
			
			StartCoroutine(TinyUtils.IncrementNumber(0f, orbs, delegate(float x) { int val = Mathf.RoundToInt(x); labelOrbs.text = val > 0 ? "x" + val.ToString() : string.Empty; if(Mathf.RoundToInt(x)%1 == 0) oLabelOrbs.SetScaleEffect(0.1f, 0.25f); }, 1f));
		}
		
		if(smythical > 0)
		{
			SoundManager.Instance.Play2DSound(eSFX.SmithOrb, 1f, 1f);
			
			yield return new WaitForSeconds(0.1f);
			
			StartCoroutine(TinyUtils.Fade(containerSmythical, 0f, 1f, 0.25f));
			StartCoroutine(TinyUtils.Move(containerSmythical.transform, new Vector3(-330f, -191f, 0f), new Vector3(-230f, -191f, 0f), 0.25f, AnimCurves.Instance.animCurves[(int)eAnimCurves.ExpoOut]));
			
			StartCoroutine(TinyUtils.IncrementNumber(0f, smythical, delegate(float x) { int val = Mathf.RoundToInt(x); labelSmythical.text = val > 0 ? "x" + val.ToString() : string.Empty; if(Mathf.RoundToInt(x)%1 == 0) oLabelSmythical.SetScaleEffect(0.1f, 0.25f); }, 1f));
		}

		// After the rows, the collect container rises from y -250, and the buy container follows
		// 0.25 s later.
		yield return new WaitForSeconds(0.5f);

		StartCoroutine(TinyUtils.Move(containerButton.transform, new Vector3(0f, -250f, 0f), new Vector3(0f, 0f, 0f), 0.25f, AnimCurves.Instance.animCurves[(int)eAnimCurves.ExpoOut]));

		yield return new WaitForSeconds(0.25f);
		
		StartCoroutine(TinyUtils.Move(containerButtonBuy.transform, new Vector3(0f, -250f, 0f), new Vector3(0f, 0f, 0f), 0.25f, AnimCurves.Instance.animCurves[(int)eAnimCurves.ExpoOut]));

		yield return null;
	}
}
