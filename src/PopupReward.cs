/*
 * Shows a found reward and grants it. Init looks up the RewardDef by the id in parms[0] and builds
 * the title, description and icon for its type. It applies key item and smithy rewards right away,
 * calls Def.Use, records the AnniversaryGifts stat and, when parms[1] is given, marks that
 * anniversary slot. Restart hides the parts and starts Sequence, which drops the title in, plays a
 * sound, fades the item in and widens the paper strip. Sequence then shows the description, slides
 * up the close button, and refreshes the environment and UI. Holding input speeds up the paper
 * step.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PopupReward : GamePopup 
{
    UIWidget containerTitle;
	UIWidget containerButton;
	UIWidget containerItem;
    UIWidget containerDesc;

    UISprite spriteIcon;
    UISprite spritePaper;

    UILabel labelTitle;
    UILabel labelDesc;

    /// <summary>
    /// Used only by the paper-widening loop. The other animation steps run at fixed speed.
    /// </summary>
    float timeMultiple = 1.0f;

    RewardDef Def;

    public override void Awake()
    {
        base.Awake();

        this.containerTitle = transform.Find("containerTitle").GetComponent<UIWidget>();
        this.containerButton = transform.Find("AnchorBottom").Find("containerButton").GetComponent<UIWidget>();
        this.containerItem = transform.Find("containerItem").GetComponent<UIWidget>();
        this.containerDesc = transform.Find("containerDesc").GetComponent<UIWidget>();

        this.spriteIcon = this.containerItem.GetComponentInChildren<UISprite>();
        this.spritePaper = this.containerDesc.GetComponentInChildren<UISprite>();

        this.labelTitle = this.containerTitle.GetComponentInChildren<UILabel>();
        this.labelDesc = this.containerDesc.GetComponentInChildren<UILabel>();

        this.containerButton.transform.GetComponentInChildren<ButtonNGUI>().ClickCallback = Exit;
    }

    public override void Init(object[] parms)
    {
        base.Init(parms);

        // parms[0] must be a boxed int, and parms must not be null.
        this.Def = RewardData.GetDefByID((int)parms[0]);
        string titleStr = string.Empty;
        string descStr = string.Empty;
        string spriteStr = string.Empty;

        // The same popup is reused, and the Smith case moves and enlarges the item. Both are reset
        // here for every reward.
        this.containerItem.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
        this.containerItem.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);

        switch (Def.rewardType)
        {
            case eRewards.KeyItem:
                KeyItemDef keyItem = KeyItemData.GetDefByID(this.Def.value);
                titleStr = keyItem.name;
                descStr = keyItem.desc;
                // Unlike the other icon names, this one keeps the enum name's case.
                spriteStr = "keyItemIcon_" + keyItem.keyItem.ToString();
                // The key item's status is set as soon as the popup opens, not when it is closed.
                KeyItemData.SetStatus(keyItem.id, 1);
                break;
                
            case eRewards.Gold:
                titleStr = "Gold";
                descStr = "You found " + this.Def.value + " Gold!";
                spriteStr = "icon_gold";
                break;

            case eRewards.Iron:
                titleStr = "Iron";
                descStr = "You found " + this.Def.value + " Iron!";
                spriteStr = "icon_iron";
                break;

            case eRewards.Smith:
                SmithyDef smith = SmithyData.GetDefByID(this.Def.value);
                titleStr = string.Empty;
                descStr = "You found " + smith.name;
                spriteStr = "smithIcon_" + smith.id;

                this.containerItem.transform.localPosition = new Vector3(0.0f, 40.0f, 0.0f);
                this.containerItem.transform.localScale = new Vector3(2.0f, 2.0f, 2.0f);


                // The smithy's level is stored by its id, and setting it to 1 makes the smithy
                // available.
                SaveManager.ActivePlayer.smithyLevels[smith.id] = 1;
                break;
        }

        this.Def.Use();

        // This stat is recorded for every reward type, whether or not parms[1] is given.
        SaveManager.SetStat(eStats.AnniversaryGifts, 1.0f, true);
        if (parms.Length > 1)
            SaveManager.ActivePlayer.anniversaryStatus[(int)parms[1]] = 1;

        // NGUI colour markup. The title is uppercased and coloured up to "[-]", so a Gold reward
        // reads "GOLD FOUND!" with "GOLD" highlighted. A reward type not in the switch leaves
        // every string empty.
        this.labelTitle.text = "[FBFF00FF]" + titleStr.ToUpper() + "[-] FOUND!";
        this.labelDesc.text = descStr;
        this.spriteIcon.spriteName = spriteStr;


    
        this.Restart();
    }

    void Update()
    {
        // While input is held, the paper animation runs 5 times faster.
        this.timeMultiple = GameManager.Instance.GetPlayerInputHolding() ? 5 : 1;
    }

    void Restart()
    {
        // These are the start states for Sequence. The title starts 600 units above its resting
        // place.
        this.containerTitle.transform.localPosition = new Vector3 ( 0.0f, 600.0f, 0.0f );
        this.containerItem.alpha = 0.0f;
        this.containerButton.transform.localPosition = new Vector3( 0.0f, -200.0f, 0.0f );
        this.labelDesc.alpha = 0.0f;
        this.spritePaper.alpha = 0.0f;

        StartCoroutine(this.Sequence());
    }

    IEnumerator Sequence()
    {
        yield return new WaitForSeconds(0.25f);
        StartCoroutine( TinyUtils.Move( this.containerTitle.transform, new Vector3 ( 0.0f, 600.0f, 0.0f ), new Vector3 ( 0.0f, 0.0f, 0.0f ), 0.25f, AnimCurves.Instance.animCurves[(int)eAnimCurves.ExpoOut], false, 0.0f ) );
		yield return new WaitForSeconds(0.12f);
		SoundManager.Instance.Play2DSound (eSFX.Achievement);
        StartCoroutine( TinyUtils.Fade ( this.containerItem, 0.0f, 1.0f, 0.25f, AnimCurves.Instance.animCurves[(int)eAnimCurves.ExpoOut], false, 0.0f ) );
        yield return new WaitForSeconds(0.25f);

        float cur = 0.0f;
        float time = 0.25f;
        this.spritePaper.alpha = 1.0f;

        while(cur < time)
        {
            cur += Time.deltaTime * this.timeMultiple;

            // The paper width is 146 times the ExpoOut curve at the fraction of time passed. Its
            // height stays 35.
            float width = 146.0f * AnimCurves.Instance.animCurves[(int)eAnimCurves.ExpoOut].Evaluate(cur / time);
            this.spritePaper.SetDimensions(Mathf.RoundToInt ( width ), 35);
            yield return null;
        }

        // The environment is updated only once the paper has opened, just before the description
        // appears.
        GameManager.Instance.UpdateEnvironment();
        this.labelDesc.alpha = 1.0f;
        // The button slides from y -250 to its resting place at 0.
        StartCoroutine( TinyUtils.Move( this.containerButton.transform, new Vector3 ( 0.0f, -250.0f, 0.0f ), new Vector3 ( 0.0f, 0.0f, 0.0f ), 0.25f, AnimCurves.Instance.animCurves[(int)eAnimCurves.ExpoOut], false, 0.0f ) );

        UIManager.Instance.UpdateUI();
        yield return null;
    }
}
