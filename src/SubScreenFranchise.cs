/*
 * Offers the next franchise purchase, with text, icon and store item chosen by the player's
 * current franchiseLevel. Init builds the offer and slides the panel in from the right. Both the
 * close and buy buttons run SequenceEnd, which slides the panel back out and then exits. Buy also
 * raises the click shield and starts the store purchase for the selected item's bundleID.
 */
using System.Collections;
using UnityEngine;

public class SubScreenFranchise : GameSubScreen
{

    //Vars
    UIWidget containerOffer;

    UILabel labelCost;
    UILabel labelDesc;
    UILabel labelAmount;

    UISprite spriteIcon;
    StoreItemDef itemDef;

    //Methods

    public override void Awake(){
        base.Awake();

        containerOffer = transform.Find("containerOffer").GetComponent<UIWidget>();
        // Closing waits for the slide-out to finish before Exit runs, because SequenceEnd yields
        // on the move.
        containerOffer.transform.Find("buttonClose").GetComponent<ButtonNGUI>().ClickCallback = () => {
            StartCoroutine(SequenceEnd());
        };
        containerOffer.transform.Find("buttonBuy").GetComponent<ButtonNGUI>().ClickCallback = Buy;

        labelCost = containerOffer.transform.Find("buttonBuy").GetComponentInChildren<UILabel>();
        labelDesc = containerOffer.transform.Find("labelDesc").GetComponentInChildren<UILabel>();
        labelAmount = containerOffer.transform.Find("labelAmount").GetComponentInChildren<UILabel>();

        spriteIcon = containerOffer.transform.Find("spriteIcon").GetComponent<UISprite>();

    }

	public override void Init(Context ctx = null){
        base.Init(ctx);

        int id = 15;
        // At franchiseLevel 0 the text reads "a" franchise and "2x Gold". At level 3 it reads
        // "another" and "5x Gold", because the yield is level + 2.
        string isAnother = SaveManager.ActivePlayer.franchiseLevel == 0 ? "a" : "another";
        string goldYield = (SaveManager.ActivePlayer.franchiseLevel + 2) + "x Gold";
        string desc = "Would you like to open " + isAnother + " franchise and earn [00FF00]" + goldYield + "[-] in the market?";
        string icon = "keyItemIcon_Franchise1";

        // Level 0 keeps the defaults (ID 15, icon 1), and level 1 selects ID 16 with icon 2. Every
        // other value, including negatives, falls to the default case with ID 17 and icon 3.
        switch (SaveManager.ActivePlayer.franchiseLevel)
        {
            case 0:
                id = 15;
                break;
            case 1:
                icon = "keyItemIcon_Franchise2";
                id = 16;
                break;
            default:
                id = 17;
                icon = "keyItemIcon_Franchise3";
                break;
        }

        itemDef = StoreItemData.GetDefByID(id);
        // The price text is the localizedPrice of the store product that matches the item
        // definition's bundleID.
        labelCost.text = UnityServices.GetProduct(itemDef.bundleID).localizedPrice;
        labelDesc.text = desc;
        labelAmount.text = "FRANCHISES OWNED: [FFFF00]" + SaveManager.ActivePlayer.franchiseLevel;
        spriteIcon.spriteName = icon;


        StartCoroutine(Sequence());
    }
    IEnumerator Sequence() {

        containerOffer.transform.localPosition = new Vector3(1200, 0, 0);
        yield return StartCoroutine(TinyUtils.Move(containerOffer.transform, new Vector3(1200, 0, 0), new Vector3(0, 0, 0), 0.25f, AnimCurves.Instance.animCurves[(int)eAnimCurves.ExpoOut]));
    }

    IEnumerator SequenceEnd()
    {
        yield return StartCoroutine(TinyUtils.Move(containerOffer.transform, new Vector3(0, 0, 0), new Vector3(1200, 0, 0), 0.25f, AnimCurves.Instance.animCurves[(int)eAnimCurves.ExpoOut]));
        // Exit runs only after the 0.25 s slide has completed.
        Exit();
        yield return null;
    }

    void Buy()
    {
        // The slide-out and Exit run alongside the purchase, which does not wait for them. The
        // click shield is raised before BuyProduct is called.
        StartCoroutine(SequenceEnd());
        UIManager.Instance.SetClickshield(true, "WAITING FOR STORE RESPONSE...");
        UnityServices.BuyProduct(itemDef.bundleID);
    }
}
