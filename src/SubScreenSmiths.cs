/*
 * Drives the smith selection screen. It builds a scrollable list of every enabled smith and shows
 * details for the one selected. It also lets the player buy or unlock that smith and equip it into
 * one of two slots. Init organizes the smith list and starts Sequence, which hides the screen,
 * rebuilds the list entries, selects the smith in equipped slot 0, redraws both slot characters
 * and then shows the screen. Selection goes through SelectedSmith, whose setter calls UpdateInfo,
 * and each purchase, unlock or equip also ends in UpdateInfo, so labels and button visibility
 * follow the smith's level, rarity and unlock type.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class SubScreenSmiths : GameSubScreen
{
    /// <summary>
    /// Static and shared across instances. Awake fills both entries, and UpdateInfo shows them only
    /// for a smith with a level above 0 that is not equipped.
    /// </summary>
    public static ButtonNGUI[] buttonSlots = new ButtonNGUI[2];
    /// <summary>
    /// Static, so entries from an earlier opening of the screen are still counted when Sequence
    /// runs again. A non-zero count makes Sequence clear the grid before rebuilding.
    /// </summary>
    public static List<CmpSmith> cmpSmiths = new List<CmpSmith>();

    private Transform anchorBottom;
    private AnimatedSprite spriteFX;
    private SmithyDef smith;
    private UIScrollView scrollView;
    private UIGrid grid;
    private UIWidget containerInfo;
    private UIWidget containerStats;
    private UIWidget containerBuy;
    private UILabel labelName;
    private UILabel labelDesc;
    private UILabel labelSpecial;
    private UILabel labelLevel;
    private UILabel labelCost;
    private UILabel labelStatsUsed;
    private UILabel labelStatsHits;
    private UILabel labelCount;
    private UILabel labelCountTotal;
    private UILabel labelReq;
    private UILabel labelOr;
    private UISprite spriteIcon;
    private UISprite spriteCurrencyIcon;
    private UISprite spriteSelected;
    private UISprite spriteChest;
    private UIWrapContent wrapContent;
    private ButtonNGUI buttonBuy;
    private ButtonNGUI buttonUnlock;

    /// <summary>
    /// Index 0 is the left character and index 1 the right, matching equip slots 0 and 1; fx holds
    /// each character's child effect at the same index.
    /// </summary>
    private Character[] Characters = new Character[2];
    private AnimatedSprite[] fx = new AnimatedSprite[2];

    public override void Awake()
    {
        base.Awake();

        // All lookups are by child name, so renaming or moving a node in the prefab makes Find
        // return null and the following GetComponent call throw.
        anchorBottom = transform.Find("anchorBottom");
        scrollView = anchorBottom.Find("containerSelect").GetComponent<UIScrollView>();
        grid = scrollView.transform.Find("grid").GetComponent<UIGrid>();
        wrapContent = grid.GetComponent<UIWrapContent>();
        containerInfo = transform.Find("containerInfo").GetComponent<UIWidget>();
        containerStats = containerInfo.transform.Find("containerStats").GetComponent<UIWidget>();
        containerBuy = containerInfo.transform.Find("containerBuy").GetComponent<UIWidget>();
        labelName = containerInfo.transform.Find("labelName").GetComponent<UILabel>();
        labelDesc = containerInfo.transform.Find("labelDesc").GetComponent<UILabel>();
        labelSpecial = containerInfo.transform.Find("labelSpecial").GetComponent<UILabel>();
        labelLevel = containerInfo.transform.Find("labelLevel").GetComponent<UILabel>();
        labelCost = containerBuy.transform.Find("buttonBuy").transform.Find("labelCost").GetComponent<UILabel>();
        labelStatsUsed = containerStats.transform.Find("labelUsed").GetComponent<UILabel>();
        labelStatsHits = containerStats.transform.Find("labelTaps").GetComponent<UILabel>();
        labelCount = containerInfo.transform.Find("labelCount").GetComponent<UILabel>();
        labelCountTotal = containerInfo.transform.Find("labelCountTotal").GetComponent<UILabel>();
        labelReq = containerBuy.transform.Find("labelReq").GetComponent<UILabel>();
        spriteIcon = containerInfo.transform.Find("spriteIcon").GetComponent<UISprite>();
        spriteCurrencyIcon = containerBuy.transform.Find("buttonBuy").transform.Find("spriteIcon").GetComponent<UISprite>();
        spriteSelected = scrollView.transform.Find("spriteSelected").GetComponent<UISprite>();
        spriteChest = containerBuy.transform.Find("spriteChest").GetComponent<UISprite>();
        spriteFX = spriteSelected.transform.GetComponentInChildren<AnimatedSprite>();
        labelOr = spriteChest.transform.Find("labelOr").GetComponent<UILabel>();

        transform.Find("buttonClose").GetComponent<ButtonNGUI>().ClickCallback = Exit;

        buttonSlots[0] = transform.Find("buttonSlot0").GetComponent<ButtonNGUI>();
        buttonSlots[0].ClickCallback = ButtonSlot0;
        buttonSlots[1] = transform.Find("buttonSlot1").GetComponent<ButtonNGUI>();
        buttonSlots[1].ClickCallback = ButtonSlot1;

        buttonUnlock = containerBuy.transform.Find("buttonUnlock").GetComponent<ButtonNGUI>();
        buttonBuy = containerBuy.transform.Find("buttonBuy").GetComponent<ButtonNGUI>();
        buttonUnlock.ClickCallback = Unlock;
        buttonBuy.ClickCallback = Buy;

        Characters[0] = transform.Find("CharacterL").GetComponent<Character>();
        Characters[1] = transform.Find("CharacterR").GetComponent<Character>();

        fx[0] = Characters[0].GetComponentInChildren<AnimatedSprite>();
        fx[1] = Characters[1].GetComponentInChildren<AnimatedSprite>();
    }

    public SmithyDef SelectedSmith
    {
        get { return smith; }
        // Every assignment refreshes the whole panel, so callers need not call UpdateInfo
        // themselves.
        set
        {
            smith = value;
            UpdateInfo();
        }
    }

    /// <summary>
    /// Adds one CmpSmith entry for each smith whose IsDisabled is false, in SmithListAll order. It
    /// then lays out the grid and lets the wrap content re-sort its children to the current scroll
    /// position.
    /// </summary>
    void Populate()
    {
        // Replaces the list rather than appending to it, so the list never holds entries from an
        // earlier build.
        cmpSmiths = new List<CmpSmith>();
        for (int i = 0; i < SmithyData.SmithListAll.Count; i++)
        {
            SmithyDef def = SmithyData.SmithListAll[i];
            if (!def.IsDisabled)
            {
                GameObject entry = NGUITools.AddChild(grid.gameObject, Resources.Load("UI/CmpSmith") as GameObject);
                entry.GetComponent<CmpSmith>().Init(def.id, this);
                cmpSmiths.Add(entry.GetComponent<CmpSmith>());
            }
        }
        grid.Reposition();
        wrapContent.SortBasedOnScrollMovement();
    }

    /// <summary>
    /// Destroys the entries under the grid, empties the static list and scrolls back to the start,
    /// so Populate can refill from an empty grid.
    /// </summary>
    void ClearGrid()
    {
        List<Transform> tableList = grid.GetChildList();
        NGUITools.DestroyChildren(grid.transform);
        tableList.Clear();
        cmpSmiths.Clear();
        scrollView.ResetPosition();
        wrapContent.SortBasedOnScrollMovement();
    }    

    public override void Init(Context ctx = null)
    {
        // Runs before Sequence starts, since Populate reads SmithListAll in whatever order this
        // leaves it.
        SmithyData.OrganizeSmithList();
        base.Init(ctx);
        StartCoroutine(Sequence());
    }

    private IEnumerator Sequence()
    {
        // Keeps the screen invisible while the entries are rebuilt and the selection is applied;
        // it is shown only after both slot visuals are set.
        containerMain.alpha = 0;
        spriteFX.gameObject.SetActive(false);

        if (cmpSmiths.Count == 0)
        {
            Populate();
        }
        else
        {
            ClearGrid();
            // Waits one frame after destroying the old entries before adding new ones, giving the
            // destruction time to take effect before the grid repositions.
            yield return null;
            Populate();
        }

        yield return new WaitForSeconds(0.01f);

        // Opens on the smith in equipped slot 0. The setter already runs UpdateInfo, and
        // SetVisualSmith runs it again for each slot.
        SelectedSmith = (SmithyDef)SmithyData.GetEquippedSmiths()[0].id;
        SetVisualSmith(0);
        SetVisualSmith(1);
        UpdateInfo();

        yield return new WaitForSeconds(0.01f);
        containerMain.alpha = 1;

        SaveManager.ActivePlayer.CheckEvent(eEvents.FirstSmithScreen);
    }

    /// <summary>
    /// Expects SelectedSmith to be set, since nearly every line reads it. A level of 0 means not
    /// owned: the name and special text read ???, the icon is tinted near black, stats are hidden
    /// and the buy area is shown. Any higher level reverses all of these.
    /// </summary>
    public void UpdateInfo()
    {        
        StartCoroutine(TinyUtils.Scale(spriteIcon.transform, new Vector3(3.5f, 3.5f, 3.5f), new Vector3(4f, 4f, 4f), 0.1f, AnimCurves.Instance.animCurves[(int)eAnimCurves.ExpoOut]));

        labelName.text = (SelectedSmith.GetLevel() > 0) ? SelectedSmith.name.ToUpper() : "???";
        // Rarity 2 and above gets the mythical badge and an orange name, and further down it also
        // gets the other chest pattern.
        labelName.transform.Find("spriteMythical").gameObject.SetActive(((int)SelectedSmith.rarity >= 2));
        labelName.color = ((int)SelectedSmith.rarity >= 2) ? TinyUtils.HexToColor(C.UIColors[(int)eUIColors.Orange]) : Color.white;
        labelLevel.text = "#" + SelectedSmith.Num.ToString();
        labelDesc.text = SelectedSmith.desc;
        labelSpecial.text = (SelectedSmith.GetLevel() > 0) ? SelectedSmith.special : "???";
        labelSpecial.gameObject.SetActive(SelectedSmith.hasSpecial);
        labelCost.text = SelectedSmith.resourceCost.ToString();
        // The cost turns red when the player lacks that amount of that resource; Buy makes the
        // same check before spending.
        labelCost.color = GameManager.Instance.HasResources(SelectedSmith.resourceCostType, SelectedSmith.resourceCost) ? Color.white : Color.red;
        labelStatsHits.text = SelectedSmith.GetTotalHits().ToString();
        labelStatsUsed.text = SelectedSmith.GetTimesUsed().ToString();
        spriteIcon.spriteName = "smithIcon_" + SelectedSmith.id;
        spriteIcon.color = (SelectedSmith.GetLevel() > 0) ? Color.white : new Color(0.1f, 0.1f, 0.1f);
        spriteCurrencyIcon.spriteName = "icon_" + SelectedSmith.resourceCostType.ToString().ToLower();
        containerStats.gameObject.SetActive(SelectedSmith.GetLevel() > 0);
        containerBuy.gameObject.SetActive(SelectedSmith.GetLevel() == 0);
        buttonSlots[0].gameObject.SetActive(!SelectedSmith.IsEquipped && SelectedSmith.GetLevel() > 0);
        buttonSlots[1].gameObject.SetActive(!SelectedSmith.IsEquipped && SelectedSmith.GetLevel() > 0);

        // Marks only the entry whose id matches the selection. It moves the highlight sprite to
        // that entry's x at a fixed y of 44, then calls OnClick on the entry's UICenterOnClick to
        // scroll it to the center.
        for (int i = 0; i < cmpSmiths.Count; i++)
        {
            cmpSmiths[i].SetSelected((cmpSmiths[i].smith.id == SelectedSmith.id));
            if (cmpSmiths[i].smith.id == SelectedSmith.id)
            {
                float x = cmpSmiths[i].transform.localPosition.x;
                spriteSelected.transform.localPosition = new Vector3(x, 44, 0);
                cmpSmiths[i].GetComponentInChildren<UICenterOnClick>().OnClick();
            }
        }

        // GetCounts gives a pair that is read here as a count and a total. When the two match, the
        // count is also shown in orange. For example, 5 and 12 show 5/ in the default color and 12
        // in orange, while 12 and 12 show both numbers in orange.
        string colorAlert = (SmithyData.GetCounts()[0] == SmithyData.GetCounts()[1]) ? "[" + C.UIColors[(int)eUIColors.Orange] + "]" : string.Empty;
        labelCount.text = colorAlert + SmithyData.GetCounts()[0].ToString() + "/";
        labelCountTotal.text = "[" + C.UIColors[(int)eUIColors.Orange] + "]" + SmithyData.GetCounts()[1].ToString();

        spriteChest.spriteName = ((int)SelectedSmith.rarity >= 2) ? "patternIcon_14" : "patternIcon_11";
        // Normal unlocks show the chest. The buy button appears for Normal unlocks only while the
        // settings allow buying smiths, and it always appears for Buy unlocks. The word or is
        // shown only when buying is allowed.
        spriteChest.gameObject.SetActive(SelectedSmith.unlockType == eUnlockType.Normal);
        labelOr.text = (C.Settings.CanBuySmiths) ? "or" : string.Empty;
        buttonBuy.gameObject.SetActive((SelectedSmith.unlockType == eUnlockType.Normal && C.Settings.CanBuySmiths) || SelectedSmith.unlockType == eUnlockType.Buy);
        labelReq.text = SelectedSmith.unlockText;
        // Shows the unlock button for exactly the five unlock types that Unlock has a case for.
        buttonUnlock.gameObject.SetActive(SelectedSmith.unlockType == eUnlockType.Facebook ||
                                        SelectedSmith.unlockType == eUnlockType.Twitter ||
                                        SelectedSmith.unlockType == eUnlockType.DownloadDashQuest ||
                                        SelectedSmith.unlockType == eUnlockType.DownloadTurretGuy ||
                                        SelectedSmith.unlockType == eUnlockType.DownloadHappyCube);
    }

    void ButtonSlot0()
    {
        // Repeats the condition UpdateInfo uses to show the slot buttons, checked again at click
        // time.
        if (SelectedSmith != null && !SelectedSmith.IsEquipped && SelectedSmith.GetLevel() > 0)
        {
            GameManager.Instance.SetEquippedSmith(0, SelectedSmith.id);
            SetVisualSmith(0);
        }
    }

    void ButtonSlot1()
    {
        if (SelectedSmith != null && !SelectedSmith.IsEquipped && SelectedSmith.GetLevel() > 0)
        {
            int id = SelectedSmith.id;
            // Smith id 50 is equipped in slot 1 as id 55 instead, and the PlayerTwo secret is
            // checked; slot 0 has no such swap.
            if (SelectedSmith.id == 50)
            {
                SaveManager.ActivePlayer.CheckSecret(eSecrets.PlayerTwo);
                id = 55;
            }
            GameManager.Instance.SetEquippedSmith(1, id);
            SetVisualSmith(1);
        }
    }

    /// <summary>
    /// Redraws one slot's character from the saved active smith for that slot, so it has to run
    /// after SetEquippedSmith. UpdateInfo runs first so the panel is refreshed after the equip
    /// change.
    /// </summary>
    void SetVisualSmith(int slotId)
    {
        UpdateInfo();

        // Plays the equip sound of the smith now in this slot.
        SoundManager.Instance.Play2DSound(SmithyData.Data[SaveManager.ActivePlayer.activeSmiths[slotId]].onEquipSound, 1f);
        Characters[slotId].Init(slotId, SaveManager.ActivePlayer.activeSmiths[slotId]);

        Characters[slotId].transform.Find("sprite").GetComponent<SpriteRenderer>().sortingOrder = 2;
        Characters[slotId].gameObject.GetComponentInChildren<SortOnLayer>().enabled = false;

        // side is 1 for slot 0 and -1 for slot 1. So slot 0 lands at x -293 and slot 1 at x 293,
        // and slot 1's negative x scale mirrors its sprite. Both characters drop from y -70 to
        // -122 over 0.15 s while shrinking from 85 to 72 over 0.1 s.
        int side = (slotId == 0) ? 1 : -1;

        StartCoroutine(TinyUtils.Move(Characters[slotId].transform, new Vector3(-293 * side, -70, 0), new Vector3(-293 * side, -122, 0), 0.15f));
        StartCoroutine(TinyUtils.Scale(Characters[slotId].transform, new Vector3(85 * side, 85, 85), new Vector3(72 * side, 72, 72), 0.1f));

        fx[slotId].Play(0.05f, -1, false);
    }

    void Buy()
    {
        // Does nothing when the player cannot afford it; the cost label is already shown in red
        // for a cost the player lacks.
        if (GameManager.Instance.HasResources(SelectedSmith.resourceCostType, SelectedSmith.resourceCost))
        {
            // Spends by passing the negated cost, so a cost of 300 becomes -300, then adds a
            // smithy level. UpdateInfo below then shows the stats and real name if that level is
            // above 0.
            GameManager.Instance.ModifyResources(SelectedSmith.resourceCostType, -SelectedSmith.resourceCost);
            GameManager.Instance.AddSmithyLevel(SelectedSmith.id);
            ServerManager.ReportMetric(eMetrics.SmithBought, SelectedSmith.id);
            // This is the same effect object that Sequence hides each time the screen opens.
            spriteFX.gameObject.SetActive(true);
            spriteFX.Play();
            UpdateInfo();
            SoundManager.Instance.Play2DSound(eSFX.SmithPurchased);
        }
    }

    void Unlock()
    {
        // Hides the unlock button at once. UpdateInfo at the end decides its visibility again, and
        // once the smith has a level the whole buy area holding it is hidden.
        buttonUnlock.gameObject.SetActive(false);

        // Unlock types with no case here do nothing beyond the refresh below.
        switch (SelectedSmith.unlockType)
        {
            case eUnlockType.Facebook:
                // Each case grants a level and reports its metric only while the smith is still at
                // level 0. A later press only shows the popup and opens the link again.
                if (SelectedSmith.GetLevel() == 0)
                {
                    GameManager.Instance.AddSmithyLevel(SelectedSmith.id);
                    ServerManager.ReportMetric(eMetrics.FollowFB, 1);
                }
                UIManager.Instance.SetPopup(ePopups.Squire, new object[] { "Aww thanks for liking us! We think you're pretty swell as well!" });
                Application.OpenURL(C.URL_ZalriRelFB);
                break;
            case eUnlockType.Twitter:
                if (SelectedSmith.GetLevel() == 0)
                {
                    GameManager.Instance.AddSmithyLevel(SelectedSmith.id);
                    ServerManager.ReportMetric(eMetrics.FollowTwitter, 1);
                }
                UIManager.Instance.SetPopup(ePopups.Squire, new object[] { "@You - Thanks for following us! #URAwesome #TapSmiths #Hashtag #OutOfIdeas #Almost #WeLikeToHashtag" });
                Application.OpenURL(C.URL_ZalriRelTwitter);
                break;
            case eUnlockType.DownloadDashQuest:
                if (SelectedSmith.GetLevel() == 0)
                {
                    GameManager.Instance.AddSmithyLevel(SelectedSmith.id);
                    ServerManager.ReportMetric(eMetrics.FollowDashQuest, 1);
                }
                UIManager.Instance.SetPopup(ePopups.Squire, new object[] { "Thanks for checking out our other game Dash Quest! Now let's get back to Smithin'." });
                Application.OpenURL(C.URL_DashQuest);
                break;
            case eUnlockType.DownloadHappyCube:
                if (SelectedSmith.GetLevel() == 0)
                {
                    GameManager.Instance.AddSmithyLevel(SelectedSmith.id);
                    ServerManager.ReportMetric(eMetrics.FollowHappyCube, 1);
                }
                UIManager.Instance.SetPopup(ePopups.Squire, new object[] { "Thanks for checking out our other game Happy Cube! Now let's get back to Smithin'." });
                Application.OpenURL(C.URL_HappyCube);
                break;
            case eUnlockType.DownloadTurretGuy:
                if (SelectedSmith.GetLevel() == 0)
                {
                    GameManager.Instance.AddSmithyLevel(SelectedSmith.id);
                    ServerManager.ReportMetric(eMetrics.FollowTurretGuy, 1);
                }
                UIManager.Instance.SetPopup(ePopups.Squire, new object[] { "Thanks for checking out our other game Starship Turret Guy! Now let's get back to Smithin'." });
                Application.OpenURL(C.URL_TurretGuy);
                break;
        }

        UpdateInfo();
    }
}
