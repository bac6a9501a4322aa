/*
 * Shows a scrollable strip of build patterns beside an info and purchase panel for the chosen one,
 * and lets the player pay to forge it. Awake finds every widget and creates one pattern entry per
 * usable pattern. Init starts Sequence, which binds those entries to patterns in sorted order
 * while the screen is hidden, then selects the pattern named by the context. Assigning
 * SelectedPattern rebuilds the whole panel through UpdateUI. Forge takes the cost again from the
 * same resource and starts a forge game.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class SubScreenForge : GameSubScreen
{
    /// <summary>
    /// Holds the bound entries in display order; UpdateUI walks it to mark and centre the selected
    /// one, and it stays empty until Populate runs.
    /// </summary>
    private List<CmpPattern> cmpPatterns = new List<CmpPattern>();
    private BuildPatternDef pattern;
    public BuildPatternDef SelectedPattern
    {
        get { return pattern; }
        // Every assignment runs a full UpdateUI, so the widget lookups in Awake must already have
        // been done.
        set { pattern = value; UpdateUI(); }
    }

    private Transform anchorBottom;
    private UIScrollView scrollView;
    private UIGrid grid;
    private UIWidget containerInfo, containerFound, containerMystery, containerForge;
    private UIWidget containerBuy, containerBuyForge, containerBuyUpgrade, containerBuyMaxed;
    private UILabel labelName, labelRarity, labelValue, labelNextValue, labelLevel, labelCost, labelTempReq;
    private UILabel labelHitsReq, labelHitsReqNext, labelUpgradeText, labelUpgradeProgress, labelBuildCount, labelCount, labelCountTotal;
    private UILabel labelRequiresSmith, labelReady;
    private UISprite spriteIcon, spriteCurrencyIcon, spriteSelected, spriteUpgradeFill, spriteChest;
    private ButtonNGUI buttonForge;

    public override void Awake()
    {
        base.Awake();

        anchorBottom = transform.Find("anchorBottom");

        scrollView = anchorBottom.Find("containerSelect").GetComponent<UIScrollView>();
        grid = scrollView.transform.Find("grid").GetComponent<UIGrid>();

        containerInfo = transform.Find("containerInfo").GetComponent<UIWidget>();
        containerFound = containerInfo.transform.Find("containerFound").GetComponent<UIWidget>();
        containerMystery = containerInfo.transform.Find("containerMystery").GetComponent<UIWidget>();
        containerForge = containerInfo.transform.Find("containerForge").GetComponent<UIWidget>();

        containerBuy = transform.Find("containerBuy").GetComponent<UIWidget>();
        containerBuyForge = containerBuy.transform.Find("containerForge").GetComponent<UIWidget>();
        containerBuyUpgrade = containerBuy.transform.Find("containerUpgrade").GetComponent<UIWidget>();
        containerBuyMaxed = containerBuy.transform.Find("containerMaxed").GetComponent<UIWidget>();
        buttonForge = containerBuy.transform.Find("buttonForge").GetComponent<ButtonNGUI>();

        labelName = containerInfo.transform.Find("labelName").GetComponent<UILabel>();
        labelRarity = containerInfo.transform.Find("labelRarity").GetComponent<UILabel>();
        labelValue = containerFound.transform.Find("labelValue").GetComponent<UILabel>();
        labelNextValue = containerBuyUpgrade.transform.Find("labelNextGold").GetComponent<UILabel>();
        labelLevel = containerInfo.transform.Find("labelLevel").GetComponent<UILabel>();
        labelCost = buttonForge.transform.Find("labelCost").GetComponent<UILabel>();
        labelTempReq = containerFound.transform.Find("labelTempReq").GetComponent<UILabel>();
        labelHitsReq = containerFound.transform.Find("labelHitsReq").GetComponent<UILabel>();
        labelHitsReqNext = containerBuyUpgrade.transform.Find("labelNextHits").GetComponent<UILabel>();
        labelCount = containerInfo.transform.Find("labelCount").GetComponent<UILabel>();
        labelCountTotal = containerInfo.transform.Find("labelCountTotal").GetComponent<UILabel>();
        labelBuildCount = containerFound.transform.Find("labelBuilt").GetComponent<UILabel>();
        labelUpgradeText = containerBuyUpgrade.transform.Find("labelUpgrade").GetComponent<UILabel>();
        labelUpgradeProgress = containerBuyUpgrade.transform.Find("spriteBarFill").GetComponentInChildren<UILabel>();


        labelReady = containerBuyForge.transform.Find("labelReady").GetComponent<UILabel>();
        labelRequiresSmith = containerBuyForge.transform.Find("labelRequires").GetComponent<UILabel>();

        spriteIcon = containerInfo.transform.Find("spriteIcon").GetComponent<UISprite>();
        spriteCurrencyIcon = buttonForge.transform.Find("spriteIcon").GetComponent<UISprite>();

        spriteSelected = scrollView.transform.Find("spriteSelected").GetComponent<UISprite>();
        spriteUpgradeFill = containerBuyUpgrade.transform.Find("spriteBarFill").GetComponent<UISprite>();
        spriteChest = containerMystery.transform.Find("spriteChest").GetComponent<UISprite>();

        // The close button leaves the screen through the base Exit.
        transform.Find("buttonClose").GetComponent<ButtonNGUI>().ClickCallback = Exit;

        buttonForge.ClickCallback = Forge;

        // Set up grid
        validPatternsList = BuildPatterns.SortedList.Where(o => !o.disabled && o.subType != eSubTypes.Chest).ToList();

        int c = validPatternsList.Count;
        for (int i = 0; i < c; i++)
        {
            // The entries are created once here and then rebound by Populate on each Init, so the
            // grid's child count matches validPatternsList.Count.
            NGUITools.AddChild(grid.gameObject, Resources.Load("UI/CmpPattern") as GameObject);
        }
    }

    private List<BuildPatternDef> validPatternsList;

    private void Populate()
    {
        cmpPatterns.Clear();
        // OrderBy on a bool puts false first, so patterns without blueprints come before ones with
        // blueprints; within each group the order is upgradable first, then rising rarity, then
        // levelled before unlevelled, then subtype.
        List<BuildPatternDef> sorted = validPatternsList.OrderBy(o => o.GetBlueprints() > 0).ThenBy(o => o.CanUpgrade ? 0 : 1).ThenBy(o => (int)o.rarity).ThenBy(o => o.GetLevel() > 0 ? 0 : 1).ThenBy(o => o.subType).ToList();

        int c = sorted.Count;
        for (int i = 0; i < c; i++)
        {
            BuildPatternDef pattern = sorted[i];

            // Child i is assumed to exist because Awake made exactly one child per valid pattern.
            Transform child = grid.GetChild(i);

            CmpPattern cmp = child.GetComponent<CmpPattern>();
            cmp.Init(pattern.ID, this);

            cmpPatterns.Add(cmp);
        }

        // Reposition lays out the rebound entries, and UpdateUI later reads their x positions to
        // place the highlight.
        grid.Reposition();
    }

    /// <summary>
    /// Stores the pattern id taken from the context; it is 0 when Init gets no context.
    /// </summary>
    int itemID;
    public override void Init( Context ctx = null)
    {
        base.Init(ctx);

        // A context without a "ForgeID" entry, or with a value that is not a boxed int, fails here
        // before the sequence starts.
        itemID = ctx != null ? (int)ctx["ForgeID"] : 0;

        StartCoroutine(Sequence());
    }

    private IEnumerator Sequence()
    {
        // The main container stays transparent while entries are rebound, so the unsorted grid is
        // never seen.
        containerMain.alpha = 0;

        Populate();

        // The short wait lets at least a frame pass after Reposition before UpdateUI reads entry
        // positions.
        yield return new WaitForSeconds(0.01f);

        // The stored id becomes a pattern through the type's own explicit conversion, and the
        // setter already refreshes the panel.
        SelectedPattern = (BuildPatternDef)itemID;
        UpdateUI();

        yield return new WaitForSeconds(0.01f);

        containerMain.alpha = 1;

        if (SaveManager.ActivePlayer.CheckEvent(eEvents.ForgeIronBonus))
        {
            UIManager.Instance.SetPopup(ePopups.Anniversary, new object[] { 9 });
        }
    }

    // The scale or move that UpdateUICR is running, so UpdateUI can stop it with the routine.
    private IEnumerator updateUIStep;

    private IEnumerator UpdateUICR()
    {
        // The buy panel snaps back to y 9 first, so each restart slides it from the same place.
        containerBuy.transform.localPosition = new Vector3(0, 9);
        // The icon grows from 5.25 to 6 over 0.1 s, and the move below only starts once this scale
        // is done.
        yield return StartCoroutine(updateUIStep = TinyUtils.Scale(spriteIcon.transform, new Vector3(5.25f, 5.25f, 5.25f), new Vector3(6f, 6f, 6f), 0.1f, AnimCurves.Instance.animCurves[(int)eAnimCurves.ExpoOut]));
        // The buy panel then slides from y 9 down to y -141 over 0.15 s.
        yield return StartCoroutine(updateUIStep = TinyUtils.Move(containerBuy.transform, new Vector3(0, 9f, 0), new Vector3(0f, -141f, 0), 0.15f, AnimCurves.Instance.animCurves[(int)eAnimCurves.ExpoOut]));
     
    }

    public override void UpdateUI()
    {
        // Stopping by name only halts a coroutine started by name, which is why both calls use the
        // string form; the scale or move it waits on runs on its own and is stopped too, so
        // clicking quickly restarts the pop-in animation instead of stacking it.
        StopCoroutine("UpdateUICR");
        if (updateUIStep != null)
            StopCoroutine(updateUIStep);
        StartCoroutine("UpdateUICR");

        // The three info states exclude each other: no level and no blueprints shows the mystery
        // chest, blueprints without a level shows the forge info, and any level shows the found
        // details.
        containerMystery.gameObject.SetActive(SelectedPattern.GetLevel() <= 0 && !(SelectedPattern.GetBlueprints() > 0));
        containerForge.gameObject.SetActive(SelectedPattern.GetLevel() <= 0 && SelectedPattern.GetBlueprints() > 0);
        containerFound.gameObject.SetActive(SelectedPattern.GetLevel() > 0);

        // The buy panel is hidden entirely for a pattern with neither a level nor blueprints.
        containerBuy.gameObject.SetActive(SelectedPattern.GetLevel() > 0 || SelectedPattern.GetBlueprints() > 0);
        containerBuyForge.gameObject.SetActive(SelectedPattern.GetBlueprints() > 0 && SelectedPattern.GetLevel() <= 0);
        // A levelled pattern shows either the upgrade bar or the maxed notice, chosen by IsMaxed.
        containerBuyUpgrade.gameObject.SetActive(SelectedPattern.GetLevel() > 0 && !SelectedPattern.IsMaxed);
        containerBuyMaxed.gameObject.SetActive(SelectedPattern.IsMaxed);

        // The name stays hidden as "???" until the pattern has a level, though its rarity and
        // subtype are always shown.
        labelName.text = SelectedPattern.GetLevel() > 0 ? SelectedPattern.name.ToUpper() : "???";
        labelName.color = TinyUtils.HexToColor(C.RarityColors[(int)SelectedPattern.rarity]);
        labelRarity.text = SelectedPattern.rarity.ToString() + " " + SelectedPattern.subType.ToString();
        labelRarity.color = TinyUtils.HexToColor(C.RarityColors[(int)SelectedPattern.rarity]);
        labelLevel.text = SelectedPattern.GetLevel() > 0 ? "Lv. " + SelectedPattern.GetLevel() : string.Empty;
        labelValue.text = SelectedPattern.GetRewardAmount(false) + " ";
        labelValue.gameObject.SetActive(SelectedPattern.GetLevel() > 0);

        labelHitsReq.text = SelectedPattern.GetPowerNeeded(false).ToString();

        // The gain is the next level's reward minus the current one, so rewards of 100 now and 120
        // next show "120 (+20)".
        int gain = SelectedPattern.GetRewardAmount(true) - SelectedPattern.GetRewardAmount(false);
        labelNextValue.text = SelectedPattern.GetRewardAmount(true) + " [" + C.UIColors[(int)eUIColors.Button] + "](+" + gain + ")";

        int gainHits = SelectedPattern.GetPowerNeeded(true) - SelectedPattern.GetPowerNeeded(false);
        // Shows the next level's hits needed followed by the increase it adds.
        labelHitsReqNext.text = "[" + C.UIColors[(int)eUIColors.Orange] + "]" + SelectedPattern.GetPowerNeeded(true) + "[-] [" + C.UIColors[(int)eUIColors.Button] + "](+" + gainHits + ")";

        labelCost.text = SelectedPattern.GetForgeCost().ToString();
        // Cost colour is checked against the same resource that Forge checks.
        labelCost.color = GameManager.Instance.HasResources(SelectedPattern.GetForgeResource(), SelectedPattern.GetForgeCost()) ? Color.white : Color.red;

        // The temperature shown never drops below 100: a MinTemp of 80 shows "100°" and 250 shows
        // "250°".
        labelTempReq.text = Mathf.Max(SelectedPattern.MinTemp, 100f).ToString() + "°";

        labelBuildCount.text = "x" + SelectedPattern.GetTimesBuilt();
        labelBuildCount.color = SelectedPattern.GetTimesBuilt() > 0 ? Color.white : Color.red;

        SaveManager.ActivePlayer.CanBuyStarter();

        // The warning appears only when the pattern names a smithy entry and that entry's level is
        // still 0.
        labelRequiresSmith.gameObject.SetActive(SelectedPattern.requiresSmith != -1 && SmithyData.Data[SelectedPattern.requiresSmith].GetLevel() == 0);
        // isActiveAndEnabled is also false when a parent object is inactive, so the ready label
        // turns on whenever the forge panel is hidden, not only when no smith is required.
        labelReady.gameObject.SetActive(!labelRequiresSmith.isActiveAndEnabled);

        if (SelectedPattern.requiresSmith != -1)
        {
            labelRequiresSmith.text = SmithyData.GetDefByID(SelectedPattern.requiresSmith).name;
        }

        // GetUpgradeProgress gives current then required builds, so progress 3 of 10 gives diff 7
        // and reads "Build 7 more times".
        int diff = SelectedPattern.GetUpgradeProgress()[1] - SelectedPattern.GetUpgradeProgress()[0];
        labelUpgradeText.text = SelectedPattern.CanUpgrade 
            ? "Upgrade to [" + C.UIColors[(int)eUIColors.Button] + "]Level " + (SelectedPattern.GetLevel() + 1) + "[-]:" 
            : "Build [" + C.UIColors[(int)eUIColors.textColor2] + "]" + diff + "[-] more times to upgrade to [" + C.UIColors[(int)eUIColors.Button] + "] Level " + (SelectedPattern.GetLevel() + 1);

        // Only the current count turns green, and only once an upgrade is possible.
        string colorStart = SelectedPattern.CanUpgrade ? "[5DFF5B]" : string.Empty;
        labelUpgradeProgress.text = colorStart + SelectedPattern.GetUpgradeProgress()[0] + "[-]/" + SelectedPattern.GetUpgradeProgress()[1];
        labelNextValue.gameObject.SetActive(SelectedPattern.CanUpgrade);
        labelHitsReqNext.gameObject.SetActive(SelectedPattern.CanUpgrade);

        spriteUpgradeFill.GetComponent<TweenColor>().enabled = SelectedPattern.CanUpgrade;

        // The fill is capped at 1, so 12 of 10 builds shows a full bar instead of overflowing; 3
        // of 10 fills 0.3.
        spriteUpgradeFill.fillAmount = Mathf.Min(1, (float)SelectedPattern.GetUpgradeProgress()[0] / (float)SelectedPattern.GetUpgradeProgress()[1]);
        spriteUpgradeFill.color = SelectedPattern.CanUpgrade ? TinyUtils.HexToColor("00E9FFFF") : TinyUtils.HexToColor("FF0000FF");
        spriteUpgradeFill.transform.Find("spriteBarBG").GetComponentInChildren<UISprite>().color = SelectedPattern.CanUpgrade ? TinyUtils.HexToColor("0B4352FF") : TinyUtils.HexToColor("520B0BFF");

        // GetCounts gives found then total, and the found number turns orange when the two match.
        string colorStartCount = BuildPatterns.GetCounts()[0] == BuildPatterns.GetCounts()[1] ? "[" + C.UIColors[(int)eUIColors.Orange] + "]" : string.Empty;
        labelCount.text = colorStartCount + BuildPatterns.GetCounts()[0] + "/";
        labelCountTotal.text = "[" + C.UIColors[(int)eUIColors.Orange] + "]" + BuildPatterns.GetCounts()[1];

        // The Item subtype maps to "misc"; other subtypes use their lowercase enum name.
        string type = SelectedPattern.subType == eSubTypes.Item ? "misc" : SelectedPattern.subType.ToString().ToLower();
        // Known patterns use their ID for the icon, and unknown ones use a per-subtype mystery
        // icon such as "patternIcon_mystery_misc".
        string id = SelectedPattern.GetBlueprints() > 0 || SelectedPattern.GetLevel() > 0 ? SelectedPattern.ID.ToString() : "mystery_" + type;
        spriteIcon.spriteName = "patternIcon_" + id;

        spriteCurrencyIcon.spriteName = "icon_" + SelectedPattern.GetForgeResource().ToString().ToLower();

        scrollView.Scroll(0.01f);
        for (int i = 0; i < cmpPatterns.Count; i++)
        {
            // Every entry is told whether it is the selection, so the one that was selected before
            // loses its mark.
            cmpPatterns[i].SetSelected(cmpPatterns[i].pattern.ID == SelectedPattern.ID);
            if (cmpPatterns[i].pattern.ID == SelectedPattern.ID)
            {
                float x = cmpPatterns[i].transform.localPosition.x;
                // The highlight follows the selected entry's x at a fixed height of 44, and the
                // click on its UICenterOnClick scrolls it to the middle.
                spriteSelected.transform.localPosition = new Vector3(x, 44);
                cmpPatterns[i].GetComponentInChildren<UICenterOnClick>().OnClick();
            }
        }

        // The forge button stays visible but inactive until an upgrade is possible, and it is
        // hidden once the pattern is maxed.
        buttonForge.Active = SelectedPattern.CanUpgrade;
        buttonForge.gameObject.SetActive(!SelectedPattern.IsMaxed);

        spriteChest.spriteName = "patternIcon_" + ((int)SelectedPattern.rarity + 11);

        // The start screen is refreshed as well, since choices made here can change what it
        // displays.
        UIManager.Instance.ScreenStart.UpdateUI();
    }

    private void Forge()
    {
        // The cost is checked again at click time because resources may have changed since the
        // label colour was set.
        if (GameManager.Instance.HasResources(SelectedPattern.GetForgeResource(), SelectedPattern.GetForgeCost()))
        {
            // The cost is taken before the game starts, so the forge run begins already paid for.
            GameManager.Instance.ModifyResources(SelectedPattern.GetForgeResource(), -SelectedPattern.GetForgeCost());
            GameManager.Instance.StartGame(GameMode.Forge, SelectedPattern.ID);
            // The screen exits only after a successful payment; on failure it stays open behind
            // the popup.
            Exit();
        }
        else
        {
            UIManager.Instance.SetPopup(ePopups.Squire, new object[] { "You need more Iron to forge this item. Be sure to upgrade your Smeltor!" });
        }
    }
}
