/*
 * Runs the screen for buying, upgrading and equipping relics of the Background slot. Awake
 * collects the labels and sprites under containerInfo, builds one CmpPrivateJet per background
 * relic in ascending id order and wires the close, buy and equip buttons. The selected relic lives
 * in a static field shared by every instance; assigning SelectedRelic refreshes each slot and
 * redraws the info panel through UpdateInfo. Buy and Equip write the chosen id into the player's
 * equippedRelics at the Background index, then ask GameManager to redraw the smithery background
 * and environment before the panel is refreshed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class SubScreenPrivateJet : GameSubScreen {
    /// <summary>
    /// Static, so the selection is shared by all instances and kept between openings; SelectedRelic
    /// reads and writes this field.
    /// </summary>
    public static RelicDef relic;
    public static CmpRelic selectedRelicCmp;
    Transform anchorBottom;
    UIWidget containerInfo;
    UIWidget containerSlots;
    UILabel labelName;
    UILabel labelDesc;
    UILabel labelLevel;
    UILabel labelCost;
    UILabel labelSpecial;
    UILabel labelRequires;
    UILabel labelCount;
    UILabel labelCountTotal;
    UILabel labelMaxLevel;
    UILabel labelUpgrade;
    UILabel labelType;
    UISprite spriteIcon;
    UISprite spriteCostIcon;
    UISprite spriteRelicType;
    UISprite spriteSelected;
    UISprite spriteFlash;
    UISprite spriteGoldIcon;
    ButtonNGUI buttonBuy;
    ButtonNGUI buttonEquip;
    CmpPrivateJet[] cmpSlots;
    /// <summary>
    /// Background relics sorted by id; index i matches cmpSlots[i] and the child CmpSlot{i}, and
    /// element 0 is the background Equip puts back.
    /// </summary>
    List<RelicDef> bgDefs;
    public int SelectedSlot;
    AnimatedSprite fxUpgrade;
    public override void Awake() {
            base.Awake();
        
            // reference NGUI objects
            anchorBottom = transform.Find("anchorBottom");
            containerInfo = transform.Find("containerInfo").GetComponent<UIWidget>();
            containerSlots = transform.Find("containerSlots").GetComponent<UIWidget>();
            buttonBuy = containerInfo.transform.Find("buttonBuy").GetComponent<ButtonNGUI>();
            buttonEquip = containerInfo.transform.Find("buttonEquip").GetComponent<ButtonNGUI>();
            labelName = containerInfo.transform.Find("labelName").GetComponent<UILabel>();
            labelDesc = containerInfo.transform.Find("labelDesc").GetComponent<UILabel>();
            labelLevel = containerInfo.transform.Find("labelLevel").GetComponent<UILabel>();
            labelCost = buttonBuy.transform.Find("labelCost").GetComponent<UILabel>();
            labelSpecial = containerInfo.transform.Find("labelSpecial").GetComponent<UILabel>();
            spriteGoldIcon = labelSpecial.transform.GetChildSprite("spriteGoldIcon");
            labelRequires = containerInfo.transform.Find("labelRequires").GetComponent<UILabel>();
            labelCount = containerInfo.transform.Find("labelCount").GetComponent<UILabel>();
            labelCountTotal = containerInfo.transform.Find("labelCountTotal").GetComponent<UILabel>();
            labelMaxLevel = containerInfo.transform.Find("labelMaxLevel").GetComponent<UILabel>();
            labelUpgrade = containerInfo.transform.Find("labelUpgrade").GetComponent<UILabel>();
            labelType = containerInfo.transform.Find("labelType").GetComponent<UILabel>();
            spriteIcon = containerInfo.transform.Find("spriteIcon").GetComponent<UISprite>();
            spriteCostIcon = buttonBuy.transform.Find("spriteIcon").GetComponent<UISprite>();
            spriteRelicType = containerInfo.transform.Find("spriteIconType").GetComponent<UISprite>();
            spriteFlash = containerInfo.transform.Find("spriteFlash").GetComponent<UISprite>();
            fxUpgrade = containerInfo.transform.Find("fxLevelUp").GetComponent<AnimatedSprite>();

            // Organize Relics Data
            bgDefs = RelicData.GetAllRelicsOfType(eRelicSlots.Background).OrderBy(x => x.id).ToList();
            // One slot per background relic, so containerSlots needs children CmpSlot0 to
            // CmpSlot{n-1}; with three relics it looks up CmpSlot0, CmpSlot1 and CmpSlot2, and a
            // missing child makes Find return null and the .gameObject access throw.
            cmpSlots = new CmpPrivateJet[bgDefs.Count];

            // Setup Slots
            for (int i = 0; i < cmpSlots.Length; ++i) {
                GameObject gObj = containerSlots.transform.Find("CmpSlot" + i).gameObject;
                cmpSlots[i] = new CmpPrivateJet(gObj.transform, bgDefs[i], i);
                cmpSlots[i].SetSelected();
                cmpSlots[i].Init();
            }
            // Needs at least one background relic, or cmpSlots[0] is out of range.
            cmpSlots[0].Select();

            // Button Callbacks
            containerInfo.transform.Find("buttonClose").GetComponent<ButtonNGUI>().ClickCallback = Exit;
            buttonBuy.ClickCallback = Buy;
            buttonEquip.ClickCallback = Equip;
            fxUpgrade.gameObject.SetActive(false);
        }

        /// <summary>
        /// The setter runs SetSelected on every slot before UpdateInfo, so slot highlights and the
        /// info panel change together.
        /// </summary>
        public RelicDef SelectedRelic {
            get { return relic;}
            set {
                relic = value;
                for (int i=0; i<cmpSlots.Length; i++) {
                    cmpSlots[i].SetSelected();
                }
                UpdateInfo();
            }
        }

        /// <summary>
        /// Re-initialises every slot on each opening, then starts Sequence to refill the panel.
        /// </summary>
        public override void Init(Context ctx=null) {
			base.Init(ctx);
            for (int i = 0; i < cmpSlots.Length; ++i) {
                cmpSlots[i].Init();
            }
            StartCoroutine(Sequence());
        }
        /// <summary>
        /// The panel is hidden for a short wait before UpdateInfo fills it, then shown, so it
        /// appears only after its labels are refreshed.
        /// </summary>
        IEnumerator Sequence() {
            containerMain.alpha = 0;
            yield return new WaitForSeconds(0.01f);
            UpdateInfo();
            containerMain.alpha = 1;
        }

        public void UpdateInfo() {
            spriteFlash.alpha = 0;
            // With no relic selected, every label keeps its previous content.
            if (SelectedRelic != null) {
                StartCoroutine(TinyUtils.Scale(spriteIcon.transform, new Vector3(5.25f,5.25f,5.25f), new Vector3(6f,6f,6f), 0.1f, AnimCurves.Instance.animCurves[(int)eAnimCurves.ExpoOut]));
                // Level 0, unlocked and not maxed gives "Unlock\nRelic"; level 2 of 5 gives
                // "Next\nUpgrade"; the next line blanks the text when the relic is maxed or still
                // locked.
                labelUpgrade.text = SelectedRelic.GetLevel() > 0 ? "Next\nUpgrade" : "Unlock\nRelic";
                labelUpgrade.text = SelectedRelic.IsMaxed || !SelectedRelic.IsUnlocked  ? string.Empty : labelUpgrade.text;
                labelName.text = SelectedRelic.IsUnlocked ? SelectedRelic.name.ToUpper() : "???";
                // A level shows only for owned relics that can rise past level 1, as "Lv. 3" at
                // level 3; relics with MaxLevel 1 never show one.
                labelLevel.text = SelectedRelic.GetLevel() > 0 && SelectedRelic.MaxLevel > 1 ? "Lv. " + SelectedRelic.GetLevel() : string.Empty;
                labelCost.text = SelectedRelic.GetCost().ToString();
                // Red marks a cost the player cannot pay yet; Buy makes the same HasResources
                // check.
                labelCost.color = GameManager.Instance.HasResources(SelectedRelic.GetCostType(), SelectedRelic.GetCost()) ? Color.white : Color.red;
                spriteCostIcon.spriteName = "icon_" + SelectedRelic.GetCostType().ToString().ToLower();
                labelDesc.text = SelectedRelic.desc;
                labelRequires.text = "Requires\nSmith Lv. " + SelectedRelic.reqLevel;
                labelType.text = "" + SelectedRelic.slotType;
                labelCount.gameObject.SetActive(false);
                labelCountTotal.gameObject.SetActive(false);
                string special = SelectedRelic.special;
                // GetValue receives true while the relic is at level 0, and its result replaces
                // every "[value]" in the special text.
                special = special.Replace("[value]", SelectedRelic.GetValue(SelectedRelic.GetLevel() == 0)+"");
                string attrib = string.Empty;
                labelSpecial.text = SelectedRelic.IsUnlocked ? special + attrib : "???";
                spriteGoldIcon.SetActive(SelectedRelic.attrib != eAttributes.None);
                // Locked relics show the mystery icon instead of relicIcon_ followed by the id.
                spriteIcon.spriteName = relic.IsUnlocked ? "relicIcon_" + SelectedRelic.id : "relicIcon_mystery";
                spriteRelicType.spriteName = "icon_relicType_" + relic.slotType.ToString().ToLower();
                // Buy shows only for unlocked relics below max level; Equip shows once the relic
                // has at least one level, and its colour marks whether it is the equipped one.
                buttonBuy.gameObject.SetActive(!SelectedRelic.IsMaxed && SelectedRelic.IsUnlocked);
                buttonEquip.gameObject.SetActive(SelectedRelic.GetLevel() > 0);
                buttonEquip.SetButtonColor(SelectedRelic.IsEquipped ? C.UIColors[(int)eUIColors.Header] : C.UIColors[(int)eUIColors.Button]);
                labelRequires.gameObject.SetActive(!SelectedRelic.IsUnlocked);
                labelMaxLevel.gameObject.SetActive(SelectedRelic.IsMaxed && SelectedRelic.MaxLevel > 1);
                UIManager.Instance.ScreenStart.UpdateUI();
            }
        }


        void Buy() {
            // The purchase goes through only when the cost is affordable and the relic is not
            // maxed; otherwise nothing changes, but the refresh after the if still runs.
            if (GameManager.Instance.HasResources(SelectedRelic.GetCostType(), SelectedRelic.GetCost()) && !SelectedRelic.IsMaxed ) {
                GameManager.Instance.AddRelicLevel(SelectedRelic.id);
                // Buying also equips: the Background entry of equippedRelics takes the relic's id
                // right after its level rises.
                SaveManager.ActivePlayer.equippedRelics[(int)eRelicSlots.Background] = SelectedRelic.id;
                fxUpgrade.gameObject.SetActive(true);
                fxUpgrade.Play();
                // Grows the panel to 1.1 and back to 1 while the flash sprite fades in and out, a
                // short pulse on each purchase.
                StartCoroutine(TinyUtils.Scale(containerInfo.transform, new Vector3(1f,1f,1f), new Vector3(1.1f, 1.1f, 1.1f), 0.1f));
                StartCoroutine(TinyUtils.Scale(containerInfo.transform, new Vector3(1.1f,1.1f,1.1f), new Vector3(1f, 1f, 1f), 0.1f, null, false, 0.1f));
                StartCoroutine(TinyUtils.Fade(spriteFlash, 0, 1, 0.05f));
                StartCoroutine(TinyUtils.Fade(spriteFlash, 1f, 0f, 0.1f, null, false, 0.05f));
                SoundManager.Instance.Play2DSound(eSFX.BuildComplete);
                // Checked after AddRelicLevel, so confetti marks the purchase that reaches max
                // level.
                if (SelectedRelic.IsMaxed) {
                    UIManager.Instance.SetCmp(eGameCmps.Confetti);
                }
            }
            // Runs on refused purchases too, keeping the background and the panel in step with
            // saved state.
            GameManager.Instance.UpdateEnvironment();
            GameManager.Instance.SetCurrentSmitheryBG();
            UpdateInfo();
        }

        void Equip() {
            // Unequipping puts back bgDefs[0], the lowest-id background; for that relic itself the
            // same id is written back, so it stays equipped.
            if (SelectedRelic.IsEquipped) {
                SaveManager.ActivePlayer.equippedRelics[(int)eRelicSlots.Background] = bgDefs[0].id;
            } else {
                SaveManager.ActivePlayer.equippedRelics[(int)eRelicSlots.Background] = SelectedRelic.id;
                // The equip sound plays only when equipping, not when reverting to bgDefs[0].
                SoundManager.Instance.Play2DSound(SelectedRelic.onEquipSound);
            }
            GameManager.Instance.SetCurrentSmitheryBG();
            GameManager.Instance.UpdateEnvironment();
            UpdateInfo();
        }
}
