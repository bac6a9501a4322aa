/*
 * Sub-screen that lists every enabled upgrade in a scroll grid and shows the selected one's
 * details. It also lets the player buy the next level or trade everything in for Plat. Awake
 * caches child widgets by hierarchy path and wires the close, buy and sell buttons. Init runs
 * Sequence, which builds the grid once, selects an entry and centers it. Assigning SelectedUpgrade
 * refreshes the panel through UpdateInfo. Buy adds a level and refreshes explicitly, while Sell
 * asks for confirmation before SellConfirm opens the Prestige subscreen and calls
 * GameManager.Prestige.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SubScreenUpgrades : GameSubScreen
{
    private UpgradeDef upgrade;

    private UIScrollView scrollView;

    private UIGrid grid;

    private UIWidget containerInfo;

    private UIWidget containerSell;

    private UIWidget containerUpgrade;

    private UILabel labelName;

    private UILabel labelNextUpgrade;

    private UILabel labelDesc;

    private UILabel labelLevel;

    private UILabel labelUpgradeCount;

    private UILabel labelType;

    private UILabel labelCost;

    private UILabel labelCount;

    private UILabel labelCountTotal;

    private UILabel labelSellTitle;

    private UILabel labelSellDesc;

    private UILabel labelSellReq;

    private UILabel labelValue;

    private UISprite spriteFill;

    private UISprite spriteIcon;

    private UISprite spriteCurrencyIcon;

    private UISprite spriteSelected;

    private UISprite spriteFlash;

    private ButtonNGUI buttonBuy;

    private ButtonNGUI buttonSell;

    private AnimatedSprite fxLevelUp;

    private AnimatedSprite fxUpgrade;

    private Transform spriteLevelUp;

    private Transform anchorBottom;

    private bool InSubScreenForcedTransition;

    /// <summary>
    /// One entry per enabled upgrade, built on the first Populate and kept across later Inits.
    /// </summary>
    private List<CmpUpgrade> cmpUpgrades = new List<CmpUpgrade>();

    public override void Awake()
    {
        base.Awake();
        // Every Find below expects the prefab's exact child names and nesting; a renamed child
        // makes its lookup fail here in Awake.
        this.anchorBottom = base.transform.Find("anchorBottom");
        this.scrollView = this.anchorBottom.Find("containerSelect").GetComponent<UIScrollView>();
        this.grid = this.scrollView.transform.Find("grid").GetComponent<UIGrid>();
        this.containerInfo = base.transform.Find("containerInfo").GetComponent<UIWidget>();
        this.containerSell = this.containerInfo.transform.Find("containerSell").GetComponent<UIWidget>();
        this.containerUpgrade = this.containerInfo.transform.Find("containerUpgrade").GetComponent<UIWidget>();
        this.buttonBuy = this.containerUpgrade.transform.Find("buttonBuy").GetComponent<ButtonNGUI>();
        this.buttonSell = this.containerSell.transform.Find("buttonSell").GetComponent<ButtonNGUI>();
        this.labelName = this.containerUpgrade.transform.Find("labelName").GetComponent<UILabel>();
        this.labelType = this.containerUpgrade.transform.Find("labelType").GetComponent<UILabel>();
        this.labelUpgradeCount = this.containerUpgrade.transform.Find("labelUpgradeCount").GetComponent<UILabel>();
        // The next-upgrade caption is found under the child named "label", not "labelNextUpgrade".
        this.labelNextUpgrade = this.containerUpgrade.transform.Find("label").GetComponent<UILabel>();
        this.labelDesc = this.containerUpgrade.transform.Find("labelDesc").GetComponent<UILabel>();
        this.labelLevel = this.containerUpgrade.transform.Find("labelLevel").GetComponent<UILabel>();
        this.labelCost = this.containerUpgrade.transform.Find("buttonBuy").transform.Find("labelCost").GetComponent<UILabel>();
        this.labelCount = this.containerInfo.transform.Find("labelCount").GetComponent<UILabel>();
        this.labelCountTotal = this.containerInfo.transform.Find("labelCountTotal").GetComponent<UILabel>();
        this.labelSellDesc = this.containerSell.transform.Find("labelDesc").GetComponent<UILabel>();
        this.labelSellTitle = this.containerSell.transform.Find("labelTitle").GetComponent<UILabel>();
        this.labelSellReq = this.containerSell.transform.Find("labelReq").GetComponent<UILabel>();
        this.labelValue = this.containerSell.transform.Find("labelValue").GetComponent<UILabel>();
        this.spriteLevelUp = this.containerUpgrade.transform.Find("spriteLevelUp");
        this.spriteFill = this.containerUpgrade.transform.Find("spriteFill").GetComponent<UISprite>();
        this.spriteIcon = this.containerInfo.transform.Find("spriteIcon").GetComponent<UISprite>();
        this.spriteCurrencyIcon = this.buttonBuy.transform.Find("spriteIcon").GetComponent<UISprite>();
        this.spriteSelected = this.scrollView.transform.Find("spriteSelected").GetComponent<UISprite>();
        this.spriteFlash = this.containerInfo.transform.Find("spriteFlash").GetComponent<UISprite>();
        this.fxLevelUp = this.containerUpgrade.transform.Find("fxLevelUp").GetComponent<AnimatedSprite>();
        this.fxUpgrade = this.containerUpgrade.transform.Find("fxUpgrade").GetComponent<AnimatedSprite>();
        this.containerInfo.transform.Find("buttonClose").GetComponent<ButtonNGUI>().ClickCallback = new Action(this.Exit);
        this.buttonBuy.ClickCallback = new Action(this.Buy);
        this.buttonSell.ClickCallback = new Action(this.Sell);
    }

    public UpgradeDef SelectedUpgrade
    {
        get
        {
            return this.upgrade;
        }
        set
        {
            UpgradeDef previous = this.upgrade;
            this.upgrade = value;
            // The panel refreshes only when a different UpgradeDef reference is assigned;
            // assigning the current one again does nothing, which is why Buy calls UpdateInfo
            // itself.
            if (previous != this.upgrade)
            {
                this.UpdateInfo();
            }
        }
    }

    public override void Init(Context ctx = null)
    {
        base.Init(ctx);
        // base.Init has already activated the object, which StartCoroutine needs.
        base.StartCoroutine(this.Sequence());
        this.fxLevelUp.gameObject.SetActive(false);
        this.fxUpgrade.gameObject.SetActive(false);
    }

    private IEnumerator Sequence()
    {
        // Alpha stays 0 while the grid is built and centered, and is set back to 1 once the
        // centering click has run.
        this.containerMain.alpha = 0f;
        this.Populate();
        // Each WaitForSeconds yields at least one frame before the next step runs.
        yield return new WaitForSeconds(0.01f);
        this.SelectedUpgrade = UpgradeData.Data[2];
        yield return new WaitForSeconds(0.01f);
        // The entry list is indexed by the upgrade's ID, which relies on each entry's list
        // position equaling its ID.
        this.cmpUpgrades[this.SelectedUpgrade.ID].GetComponentInChildren<UICenterOnClick>().OnClick();
        this.containerMain.alpha = 1f;
        // The Squire popup appears only when the player's FirstUpgradeScreen event check returns
        // true.
        if (SaveManager.ActivePlayer.CheckEvent(eEvents.FirstUpgradeScreen))
        {
            UIManager.Instance.SetPopup(ePopups.Squire, new object[]
            {
                "Ah, Upgrades. These increase your smith's production. Be sure to check out each one!"
            }, true, null);
        }
        this.UpdateInfo();
        yield break;
    }

    public void UpdateInfo()
    {
        // Pulses the icon from 2.5 to 3 scale over 0.1 seconds on every refresh, and resets any
        // flash left over from Buy.
        base.StartCoroutine(TinyUtils.Scale(this.spriteIcon.transform, new Vector3(2.5f, 2.5f, 2.5f), new Vector3(3f, 3f, 3f), 0.1f, AnimCurves.Instance.animCurves[(int)eAnimCurves.ExpoOut], false, 0f, false));
        this.spriteFlash.alpha = 0f;
        this.labelName.text = this.SelectedUpgrade.upgrade.ToString().ToUpper();
        // Later assignments override earlier ones. Ready to enhance gives "Next Level", otherwise
        // "Next Upgrade". Level 0 gives "Buy Upgrade". When maxed, the caption is hidden.
        this.labelNextUpgrade.text = (this.SelectedUpgrade.GetReadyToEnhance() ? "Next\nLevel" : "Next\nUpgrade");
        this.labelNextUpgrade.text = ((this.SelectedUpgrade.GetLevel() == 0) ? "Buy\nUpgrade" : this.labelNextUpgrade.text);
        this.labelNextUpgrade.gameObject.SetActive(!this.SelectedUpgrade.IsMaxed);
        this.labelLevel.text = ((this.SelectedUpgrade.GetLevel() > 0) ? ("Lv. " + this.SelectedUpgrade.GetLevel().ToString()) : string.Empty);
        // Status is a pair {done, needed}; for example {3,5} shows "3/5". It is blanked when the
        // upgrade is ready to enhance or at level 0, and replaced with "MAX LEVEL" when maxed.
        this.labelUpgradeCount.text = this.SelectedUpgrade.GetUpgradeStatus()[0].ToString() + "/" + this.SelectedUpgrade.GetUpgradeStatus()[1].ToString();
        this.labelUpgradeCount.text = ((this.SelectedUpgrade.GetReadyToEnhance() || this.SelectedUpgrade.GetLevel() == 0) ? string.Empty : this.labelUpgradeCount.text);
        this.labelUpgradeCount.text = ((!this.SelectedUpgrade.IsMaxed) ? this.labelUpgradeCount.text : "MAX LEVEL");
        this.spriteLevelUp.gameObject.SetActive(this.SelectedUpgrade.GetReadyToEnhance());
        this.labelType.text = this.SelectedUpgrade.name;
        this.labelCost.text = this.SelectedUpgrade.GetCost().ToString();
        // The cost shows red when the player lacks that much of the cost's resource type.
        this.labelCost.color = ((!GameManager.Instance.HasResources(this.SelectedUpgrade.GetCostType(), this.SelectedUpgrade.GetCost())) ? Color.red : Color.white);
        this.labelDesc.text = this.SelectedUpgrade.desc;
        // Descriptions carry a "[value]" placeholder that is filled with the upgrade's current
        // attribute value.
        this.labelDesc.text = this.labelDesc.text.Replace("[value]", this.SelectedUpgrade.GetAttribValue().ToString());
        // The owned count gets the orange NGUI color tag only when all upgrades are done. For
        // example, 7 of 10 shows a plain "7/" and an orange "10", while 10 of 10 shows both in
        // orange.
        string colorStart = (UpgradeData.GetCounts()[0] != UpgradeData.GetCounts()[1]) ? string.Empty : ("[" + C.UIColors[(int)eUIColors.Orange] + "]");
        this.labelCount.text = colorStart + UpgradeData.GetCounts()[0].ToString() + "/";
        this.labelCountTotal.text = "[" + C.UIColors[(int)eUIColors.Orange] + "]" + UpgradeData.GetCounts()[1].ToString();
        // The progress bar shows only between levels: when the level is above 0 and the upgrade is
        // not yet ready to enhance. For {3,5} it fills to 0.6, and when maxed it is full.
        this.spriteFill.gameObject.SetActive(!this.SelectedUpgrade.GetReadyToEnhance() && this.SelectedUpgrade.GetLevel() > 0);
        this.spriteFill.fillAmount = ((!this.SelectedUpgrade.IsMaxed) ? ((float)this.SelectedUpgrade.GetUpgradeStatus()[0] / (float)this.SelectedUpgrade.GetUpgradeStatus()[1]) : 1f);
        // The icon name is built in three steps: the Secret upgrade uses "anvilSigil", others use
        // "upgradeIcon_" plus the lowercase enum name. If the upgrade has per-level icons and its
        // level is above 0, "_" plus the level is appended (level 2 gives "..._2"). Vault always
        // uses "upgradeIcon_vault".
        this.spriteIcon.spriteName = ((this.upgrade.upgrade != eUpgrades.Secret) ? ("upgradeIcon_" + this.SelectedUpgrade.upgrade.ToString().ToLower()) : "anvilSigil");
        this.spriteIcon.spriteName = ((!this.upgrade.HasUpgradeIcons || this.SelectedUpgrade.GetLevel() <= 0) ? this.spriteIcon.spriteName : (this.spriteIcon.spriteName + "_" + this.SelectedUpgrade.GetLevel().ToString()));
        this.spriteIcon.spriteName = ((this.upgrade.upgrade != eUpgrades.Vault) ? this.spriteIcon.spriteName : "upgradeIcon_vault");
        this.spriteCurrencyIcon.spriteName = "icon_" + this.SelectedUpgrade.GetCostType().ToString().ToLower();
        this.buttonBuy.gameObject.SetActive(!this.SelectedUpgrade.IsMaxed);
        // Marks only the entry whose ID matches the selection, and moves the selection marker to
        // that entry's x at a fixed height of 120.
        for (int i = 0; i < this.cmpUpgrades.Count; i++)
        {
            this.cmpUpgrades[i].SetSelected(this.cmpUpgrades[i].upgrade.ID == this.SelectedUpgrade.ID);
            if (this.cmpUpgrades[i].upgrade.ID == this.SelectedUpgrade.ID)
            {
                float x = this.cmpUpgrades[i].transform.localPosition.x;
                this.spriteSelected.transform.localPosition = new Vector3(x, 120f, 0f);
            }
        }
        // The start screen is refreshed too, since Buy may have changed what it shows.
        UIManager.Instance.ScreenStart.UpdateUI();
        int prestigeUpgradesRequired = GameManager.Instance.GetPrestigeUpgradesRequired();
        // A required count of 0 or less unlocks the trade-in: the offer text, the sell button and
        // the "+amount" label appear. Otherwise a requirement such as 3 shows "Requires 3 More
        // Upgrades".
        this.labelSellDesc.text = (prestigeUpgradesRequired <= 0) ? ("Trade in your Smithery and all your Gold and Iron for " + GameManager.Instance.GetPrestigeAmount().ToString() + " Plat?") : "When you upgrade enough you can trade in your Smithery, Gold and Iron for super rare Plat.";
        this.labelSellReq.text = "Requires\n" + prestigeUpgradesRequired.ToString() + " More\nUpgrades";
        this.labelSellReq.gameObject.SetActive(prestigeUpgradesRequired > 0);
        this.buttonSell.gameObject.SetActive(prestigeUpgradesRequired <= 0);
        this.labelValue.text = "+" + GameManager.Instance.GetPrestigeAmount().ToString();
        this.labelValue.gameObject.SetActive(prestigeUpgradesRequired <= 0);
        // The Prestige entry shows the sell panel in place of the upgrade panel.
        this.containerUpgrade.gameObject.SetActive(!(this.SelectedUpgrade.upgrade == eUpgrades.Prestige));
        this.containerSell.gameObject.SetActive(this.SelectedUpgrade.upgrade == eUpgrades.Prestige);
        // The secret-found component is shown only when the Secret upgrade is selected and the
        // player's SecretUpgrade check returns true.
        if (this.SelectedUpgrade.upgrade == eUpgrades.Secret && SaveManager.ActivePlayer.CheckSecret(eSecrets.SecretUpgrade))
        {
            UIManager.Instance.SetCmp(eGameCmps.SecretFound, new object[]
            {
                4.ToString()
            });
        }
    }

    private void Populate()
    {
        // Entries are created only while the list is empty, so later Inits reuse them and only
        // reposition the grid.
        if (this.cmpUpgrades.Count == 0)
        {
            this.cmpUpgrades = new List<CmpUpgrade>();
            for (int i = 0; i < UpgradeData.Data.Length; i++)
            {
                UpgradeDef upgradeDef = UpgradeData.Data[i];
                if (!upgradeDef.disabled)
                {
                    // Each entry is a new instance of the UI/CmpUpgrade prefab, parented under the
                    // grid and given this screen so it can report selection.
                    GameObject entry = NGUITools.AddChild(this.grid.gameObject, Resources.Load("UI/CmpUpgrade") as GameObject);
                    entry.GetComponent<CmpUpgrade>().Init(upgradeDef.ID, this);
                    this.cmpUpgrades.Add(entry.GetComponent<CmpUpgrade>());
                }
            }
        }
        this.grid.Reposition();
    }

    private void Buy()
    {
        // A purchase needs enough of the cost's resource and an upgrade that is not maxed.
        if (GameManager.Instance.HasResources(this.SelectedUpgrade.GetCostType(), this.SelectedUpgrade.GetCost()) && !this.SelectedUpgrade.IsMaxed)
        {
            // Reaching a new level plays the larger effect: the info panel scales 1 to 1.1 and
            // back, delayed 0.1 seconds so the two scales run one after the other, and the flash
            // fades to full and back. A plain step uses a shorter flash to 0.5 and a quieter
            // sound.
            if (this.SelectedUpgrade.GetReadyToEnhance())
            {
                this.fxLevelUp.gameObject.SetActive(true);
                this.fxLevelUp.Play(0f, -1, false);
                base.StartCoroutine(TinyUtils.Scale(this.containerInfo.transform, new Vector3(1f, 1f, 1f), new Vector3(1.1f, 1.1f, 1.1f), 0.1f, null, false, 0f, false));
                base.StartCoroutine(TinyUtils.Scale(this.containerInfo.transform, new Vector3(1.1f, 1.1f, 1.1f), new Vector3(1f, 1f, 1f), 0.1f, null, false, 0.1f, false));
                base.StartCoroutine(TinyUtils.Fade(this.spriteFlash, 0f, 1f, 0.05f, null, false, 0f));
                base.StartCoroutine(TinyUtils.Fade(this.spriteFlash, 1f, 0f, 0.1f, null, false, 0.05f));
                SoundManager.Instance.Play2DSound(eSFX.BuildComplete, 1f, 1f, 0f, 0, 0f);
            }
            else
            {
                this.fxUpgrade.gameObject.SetActive(true);
                this.fxUpgrade.Play(0f, -1, false);
                base.StartCoroutine(TinyUtils.Fade(this.spriteFlash, 0f, 0.5f, 0.025f, null, false, 0f));
                base.StartCoroutine(TinyUtils.Fade(this.spriteFlash, 0.5f, 0f, 0.1f, null, false, 0.025f));
                SoundManager.Instance.Play2DSound(eSFX.BuildComplete, 0.5f, 1f, 0f, 0, 0f);
            }
            // The level is added after the effects start. UpdateInfo is called directly because
            // the selection itself has not changed.
            GameManager.Instance.AddUpgradeLevel(this.SelectedUpgrade.ID);
            this.UpdateInfo();
            // The maxed check reads the state after the level was added, so confetti plays on the
            // purchase that reaches the maximum.
            if (this.SelectedUpgrade.IsMaxed)
            {
                UIManager.Instance.SetCmp(eGameCmps.Confetti, null);
            }
        }
        else
        {
            // Also reached when the upgrade is maxed; the message names the cost's resource type.
            UIManager.Instance.SetPopup(ePopups.Squire, new object[]
            {
                "You need more " + this.SelectedUpgrade.GetCostType().ToString() + " to upgrade this."
            }, true, null);
        }
    }

    private void Sell()
    {
        // SellConfirm is passed to the confirmation popup as its action, so nothing is traded
        // until the player confirms.
        UIManager.Instance.SetPopup(ePopups.Confirmation, new object[]
        {
            "CONFIRM TRADE",
            "Trading in will remove ALL Upgrades, Gold and Iron in exchange for " + GameManager.Instance.GetPrestigeAmount().ToString() + " Plat.\nDo you wish to continue?",
            new Action(this.SellConfirm)
        }, true, null);
    }

    private void SellConfirm()
    {
        // The amount is read and placed in the context before GameManager.Prestige runs, and the
        // context is disposed when the using block ends after SetSubscreen.
        using (Context context = Context.Get())
        {
            context["Amount"] = GameManager.Instance.GetPrestigeAmount();
            UIManager.Instance.SetSubscreen(eSubscreen.Prestige, context, null);
        }
        GameManager.Instance.Prestige();
    }
}
