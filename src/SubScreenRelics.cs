/*
 * Runs the relic shop screen. Choosing a slot type rebuilds a scrolling grid of CmpRelic entries
 * for that slot from RelicData. Choosing a relic fills the info panel with its name, level, cost,
 * effect text and buy or equip buttons. SelectedSlot and SelectedRelic are the entry points: their
 * setters start PopulateCR and UpdateInfo, and PopulateCR ends by assigning SelectedRelic, so each
 * rebuild is followed by a panel refresh. Buy and Equip write the relic id into the active
 * player's equipped relic for the selected slot, then call UpdateInfo so the buttons and colors
 * show the new state.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SubScreenRelics : GameSubScreen
{
    #region NGUI Components 
    UIScrollView                scrollView;
    UIGrid                      grid;
    UIWidget                    containerInfo;
    UIWidget                    containerSlots;
    UILabel                     labelName;
    UILabel                     labelDesc;
    UILabel                     labelLevel;
    UILabel                     labelCost;
    UILabel                     labelSpecial;
    UILabel                     labelRequires;
    UILabel                     labelCount;
    UILabel                     labelCountTotal;
    UILabel                     labelMaxLevel;
    UILabel                     labelUpgrade;
    UILabel                     labelType;
    UISprite                    spriteIcon;
    UISprite                    spriteCostIcon;
    UISprite                    spriteRelicType;
    UISprite                    spriteSelected;
    UISprite                    spriteFlash;
    UISprite                    spriteGoldIcon;
    ButtonNGUI                  buttonBuy, buttonEquip;
    #endregion
    Transform                   anchorBottom;

    /// <summary>
    /// Static, so the current relic is shared by every instance of this screen and is kept between
    /// openings; the SelectedRelic property wraps it with a refresh.
    /// </summary>
    public static RelicDef      relic;
    /// <summary>
    /// Holds one slot component per eRelicSlots value below COUNT, indexed by the enum's integer
    /// value.
    /// </summary>
    CmpRelicSlot[]              cmpRelicSlots = new CmpRelicSlot[(int)eRelicSlots.COUNT];

    /// <summary>
    /// Static reference to the list entry whose relic id matched in the last UpdateInfo; it keeps
    /// its old value when no entry matches.
    /// </summary>
    public static CmpRelic      selectedRelicCmp;
    public eRelicSlots          selectedSlot; 
    /// <summary>
    /// Holds the entries for the current slot only, in RelicData order; PopulateCR clears and
    /// refills it.
    /// </summary>
    List<CmpRelic>              cmpRelics = new List<CmpRelic>();

    AnimatedSprite              fxUpgrade;
    #region Startup and Init

    public override void Awake()
    {
        base.Awake();

        anchorBottom    = transform.Find("anchorBottom");
        scrollView      = anchorBottom.Find("containerSelect").GetComponent<UIScrollView>();
        grid            = scrollView.transform.Find("grid").GetComponent<UIGrid>();
        containerInfo   = transform.Find("containerInfo").GetComponent<UIWidget>();
        containerSlots  = transform.Find("containerSlots").GetComponent<UIWidget>();
        buttonBuy       = containerInfo.transform.Find("buttonBuy").GetComponent<ButtonNGUI>();
        buttonEquip     = containerInfo.transform.Find("buttonEquip").GetComponent<ButtonNGUI>();
        labelName       = containerInfo.transform.Find("labelName").GetComponent<UILabel>();
        labelDesc       = containerInfo.transform.Find("labelDesc").GetComponent<UILabel>();
        labelLevel      = containerInfo.transform.Find("labelLevel").GetComponent<UILabel>();
        labelCost       = buttonBuy.transform.Find("labelCost").GetComponent<UILabel>();
        labelSpecial    = containerInfo.transform.Find("labelSpecial").GetComponent<UILabel>();
        spriteGoldIcon  = TinyUtils.GetChildSprite(labelSpecial.transform,"spriteGoldIcon");
        labelRequires   = containerInfo.transform.Find("labelRequires").GetComponent<UILabel>();
        labelCount      = containerInfo.transform.Find("labelCount").GetComponent<UILabel>();
        labelCountTotal = containerInfo.transform.Find("labelCountTotal").GetComponent<UILabel>();
        labelMaxLevel   = containerInfo.transform.Find("labelMaxLevel").GetComponent<UILabel>();
        labelUpgrade    = containerInfo.transform.Find("labelUpgrade").GetComponent<UILabel>();
        labelType       = containerInfo.transform.Find("labelType").GetComponent<UILabel>();
        spriteIcon      = containerInfo.transform.Find("spriteIcon").GetComponent<UISprite>();
        spriteCostIcon  = buttonBuy.transform.Find("spriteIcon").GetComponent<UISprite>();
        spriteRelicType = containerInfo.transform.Find("spriteIconType").GetComponent<UISprite>();
        spriteSelected  = scrollView.transform.Find("spriteSelected").GetComponent<UISprite>();
        spriteFlash     = containerInfo.transform.Find("spriteFlash").GetComponent<UISprite>();

        fxUpgrade = containerInfo.transform.Find("fxLevelUp").GetComponent<AnimatedSprite>();


        // Each slot value i expects a child named CmpSlot0, CmpSlot1 and so on under
        // containerSlots; if a child is missing, Find returns null and the next access throws.
        for(int i = 0; i<cmpRelicSlots.Length;i++)
        {
            GameObject go = containerSlots.transform.Find("CmpSlot" + i.ToString()).gameObject;

            cmpRelicSlots[i] = go.AddComponent<CmpRelicSlot>();
            cmpRelicSlots[i].Init((eRelicSlots)i);
        }


        containerInfo.transform.Find("buttonClose").GetComponent<ButtonNGUI>().ClickCallback = Exit;
        buttonBuy.ClickCallback                                                              = Buy;
        buttonEquip.ClickCallback                                                            = Equip;

        // The level-up effect stays hidden until Buy enables and plays it.
        fxUpgrade.gameObject.SetActive(false);
    }

    public RelicDef SelectedRelic
    {
        get { return relic; }
        set
        {
            // Assigning always refreshes the panel, even when the same relic is assigned again.
            relic = value;
            UpdateInfo();
        }
    }


    public eRelicSlots SelectedSlot
    {
        get { return selectedSlot; }
        set
        {
            // The empty-list check makes the first assignment build the grid even when the
            // requested slot equals the field's current value.
            if(selectedSlot != value || cmpRelics.Count == 0)
            {
                selectedSlot = value;

                // The coroutine runs synchronously up to its first yield before UpdateInfo below
                // executes. The panel is refreshed now, and again when PopulateCR later assigns
                // SelectedRelic.
                StartCoroutine(PopulateCR());
                UpdateInfo();
            }
        }
    }

    public override void Init(Context ctx = null)
    {
        base.Init(ctx);

        StartCoroutine (Sequence());
    }

    private IEnumerator Sequence()
    {
        // The main container stays invisible while the grid is built, and the short wait lets the
        // first rebuild run before it is shown.
        containerMain.alpha = 0;
        SelectedSlot = eRelicSlots.Floor;

        yield return new WaitForSeconds(.01f);
        UpdateInfo();
        containerMain.alpha = 1;

        // The Background slot component is hidden after the first refresh, so it is not offered as
        // a choice on this screen.
        cmpRelicSlots[(int)eRelicSlots.Background].gameObject.SetActive(false);

        if (SaveManager.ActivePlayer.CheckEvent (eEvents.FirstRelicScreen))
        {
        }
    }
    #endregion
    public void UpdateInfo()
    {
        spriteFlash.alpha = 0;

        if (SelectedRelic != null)
        {
            StartCoroutine (TinyUtils.Scale (spriteIcon.transform, new Vector3 (5.25f,5.25f,5.25f),new Vector3(6,6,6), .1f, AnimCurves.Instance.animCurves[(int)eAnimCurves.ExpoOut]));
            // The label reads Next Upgrade once the relic is owned (level above 0) and Unlock
            // Relic at level 0; the next line blanks it for maxed or locked relics.
            labelUpgrade.text = SelectedRelic.GetLevel () > 0 ? "Next\nUpgrade" : "Unlock\nRelic";
            labelUpgrade.text = SelectedRelic.IsMaxed || !SelectedRelic.IsUnlocked ? string.Empty : labelUpgrade.text;
            labelName.text = SelectedRelic.IsUnlocked ? SelectedRelic.name.ToUpper() : "???";
            // The level shows only for owned relics with more than one level. Level 2 of a 5-level
            // relic gives "Lv. 2", while a single-level relic never shows a level.
            labelLevel.text = SelectedRelic.GetLevel () > 0 && SelectedRelic.MaxLevel > 1 ? "Lv. " + SelectedRelic.GetLevel () : string.Empty;
            labelCost.text = SelectedRelic.GetCost ().ToString ();
            // The cost turns red when the player lacks that amount of the cost resource.
            labelCost.color = GameManager.Instance.HasResources (SelectedRelic.GetCostType (), SelectedRelic.GetCost ()) ? Color.white : Color.red;
            spriteCostIcon.spriteName = "icon_" + SelectedRelic.GetCostType ().ToString ().ToLower ();
            labelDesc.text = SelectedRelic.desc;
            labelRequires.text = "Requires\nSmith Lv. " + SelectedRelic.reqLevel;
            labelType.text = SelectedRelic.slotType.ToString ();


            // When the two counts from RelicData are equal, the first number is tinted orange as
            // well. For example, 5 and 5 makes both numbers orange, while 3 and 5 makes only the
            // total orange.
            string color = RelicData.GetCounts ()[0] == RelicData.GetCounts ()[1] ? "[" + C.UIColors [(int)eUIColors.Orange] + "]" : string.Empty;
            labelCount.text = color + RelicData.GetCounts ()[0].ToString () + "/";
            labelCountTotal.text = "[" + C.UIColors [(int)eUIColors.Orange] + "]" + RelicData.GetCounts ()[1].ToString ();

            string specialText = SelectedRelic.special;
            // The [value] placeholder is filled by GetValue, which gets true only at level 0, so a
            // relic not yet owned shows the value for that case.
            specialText = specialText.Replace ("[value]", SelectedRelic.GetValue (SelectedRelic.GetLevel () == 0).ToString ());
            string currValue = string.Empty;
            labelSpecial.text = SelectedRelic.IsUnlocked ? specialText  + currValue: "???";

            spriteGoldIcon.SetActive<UISprite> (SelectedRelic.attrib == eAttributes.None ? false : true);
            // Locked relics use the mystery icon, matching the ??? name and effect text.
            spriteIcon.spriteName = relic.IsUnlocked ? "relicIcon_" + SelectedRelic.id : "relicIcon_mystery";
            spriteRelicType.spriteName = "icon_relicType_" + relic.slotType.ToString ().ToLower ();
            // Buy is offered only for unlocked relics below max level, and Equip only once the
            // relic has at least one level.
            buttonBuy.gameObject.SetActive (!SelectedRelic.IsMaxed && SelectedRelic.IsUnlocked);
            buttonEquip.gameObject.SetActive (SelectedRelic.GetLevel () > 0);
            buttonEquip.SetButtonColor (SelectedRelic.IsEquipped ? C.UIColors [(int)eUIColors.Header] : C.UIColors [(int)eUIColors.Button]);
            labelRequires.gameObject.SetActive (!SelectedRelic.IsUnlocked);
            labelMaxLevel.gameObject.SetActive (SelectedRelic.IsMaxed && SelectedRelic.MaxLevel > 1);
            // For the grid entry that matches, this marks it selected, moves the highlight sprite
            // to its x at a fixed y of 44, and triggers its center-on-click so the scroll view
            // centers it.
            for(int i = 0; i<cmpRelics.Count;i++)
            {
                cmpRelics[i].SetSelected(cmpRelics[i].relic.id == SelectedRelic.id);
                if(cmpRelics[i].relic.id == SelectedRelic.id)
                {
                    selectedRelicCmp = cmpRelics[i];
                    float x = cmpRelics[i].transform.localPosition.x;
                    spriteSelected.transform.localPosition = new Vector3(x,44,0);
                    cmpRelics[i].GetComponentInChildren<UICenterOnClick>().OnClick();
                }
                    
            }
            for(int i = 0; i<cmpRelicSlots.Length;i++)
            {
                cmpRelicSlots[i].SetSelected((int)SelectedSlot == i);
            }
            // Re-initializing the selected slot component refreshes it after an equip or a
            // purchase.
            cmpRelicSlots[(int)SelectedSlot].Init(SelectedSlot);
            UIManager.Instance.ScreenStart.UpdateUI ();

        }

    }
    private IEnumerator PopulateCR()
    {
        // Old entries are removed before the rebuild. The increment clause does i-- then i++, so i
        // stays 0 and each pass destroys and removes the first entry until the list is empty.
        if(cmpRelics.Count > 0)
        {
            for(int i = 0; i<cmpRelics.Count;i--,i++)
            {
                Destroy(cmpRelics[i].gameObject);
                cmpRelics.RemoveAt(i);
            }

            // Destroy takes effect at the end of the frame, so this wait lets the grid reposition
            // over only the remaining children.
            yield return new WaitForEndOfFrame();
            grid.repositionNow = true;
            grid.Reposition();
            scrollView.ResetPosition();

        }

        for(int i = 0; i< RelicData.Data.Length; i++)
        {
            RelicDef relicDef = RelicData.Data[i];
            // Disabled relics are skipped and never appear in the grid.
            if (relicDef.disabled)
                continue;

            if(relicDef.slotType == SelectedSlot)
            {
                // Each entry is created from the UI/CmpRelic resource as a child of the grid and
                // given its relic id and this screen.
                GameObject relicCmpGO = NGUITools.AddChild (grid.gameObject, Resources.Load ("UI/CmpRelic") as GameObject);
                relicCmpGO.GetComponent<CmpRelic> ().Init (relicDef.id, this);
                cmpRelics.Add (relicCmpGO.GetComponent<CmpRelic> ());
            }

        }
        // Waiting for the end of the frame lets the new children be laid out before the grid
        // repositions and the scroll view resets.
        yield return new WaitForEndOfFrame();
        grid.repositionNow = true;
        grid.Reposition();
        scrollView.ResetPosition();

        // Selecting the first entry triggers UpdateInfo through the property setter. A slot with
        // no enabled relics leaves the previous selection in place.
        if (cmpRelics.Count > 0)
            SelectedRelic = cmpRelics[0].relic;
    }

    #region Button Callbacks
    private void Buy()
    {
        // A purchase needs enough of the cost resource and a level below max; otherwise only the
        // refresh after this block runs.
        if (GameManager.Instance.HasResources (SelectedRelic.GetCostType (), SelectedRelic.GetCost ()) && !SelectedRelic.IsMaxed)
        {
            GameManager.Instance.AddRelicLevel (SelectedRelic.id);

            // Buying also equips the relic in the currently selected slot, indexed by the slot's
            // enum value.
            SaveManager.ActivePlayer.equippedRelics[(int)SelectedSlot] = SelectedRelic.id;
            fxUpgrade.gameObject.SetActive (true);
            fxUpgrade.Play (0,-1);
            // These two scale calls and the two fades scale the panel between 1 and 1.1 and fade
            // the flash sprite's alpha from 0 to 1 and back.
            StartCoroutine (TinyUtils.Scale (containerInfo.transform, new Vector3 (1,1,1), new Vector3 (1.1f,1.1f,1.1f), .1f));
            StartCoroutine (TinyUtils.Scale (containerInfo.transform, new Vector3 (1.1f,1.1f,1.1f), new Vector3 (1f,1f,1f), .1f, null, false, .1f));
            StartCoroutine (TinyUtils.Fade (spriteFlash, 0,1, .05f));

            StartCoroutine (TinyUtils.Fade (spriteFlash, 1,0, .1f, null ,false, .05f));
            SoundManager.Instance.Play2DSound (eSFX.BuildComplete);

            // IsMaxed is checked after the level was added, so confetti appears on the purchase
            // that reaches max level.
            if (SelectedRelic.IsMaxed)
            {
                UIManager.Instance.SetCmp (eGameCmps.Confetti);
            }
        }

        // The environment and background are refreshed whether or not a purchase happened.
        GameManager.Instance.UpdateEnvironment ();
        GameManager.Instance.SetCurrentSmitheryBG (); 
        UpdateInfo ();

    }
    private void Equip()
    {
        // The relic is equipped only when it is not already equipped; tapping an equipped relic
        // changes nothing and plays no sound.
        if(!SelectedRelic.IsEquipped)
        {
            SaveManager.ActivePlayer.equippedRelics[(int)SelectedSlot] = SelectedRelic.id;
            GameManager.Instance.SetCurrentSmitheryBG ();
            SoundManager.Instance.Play2DSound (SelectedRelic.onEquipSound);
        }

        GameManager.Instance.UpdateEnvironment ();
        UpdateInfo ();

    }

    #endregion
}
