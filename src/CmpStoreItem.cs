/*
 * Displays and sells one store entry. Awake resolves the labels and sprites under the item and
 * under its buy button, hides the purchase effect and routes button clicks to Buy. Init stores the
 * StoreItemDef, and Refresh rebuilds every shown field from it and from the server sale modifier.
 * Buy branches on the item type: the gem-priced types call Use only after a gem balance check, the
 * IAP types block input and start a store purchase, the chest types open a confirmation popup, and
 * the ad type calls Use only from the ad callback. Every Buy ends with a refresh of all shop
 * items.
 */
using UnityEngine;
using System;

public class CmpStoreItem : MonoBehaviour
{
    private UILabel labelName;
    private UILabel labelDesc;
    private UILabel labelCostIAP;
    private UILabel labelAmount;
    private UILabel labelAmountOld;
    private UILabel labelCost;
    private UILabel labelQuantity;
    private UISprite spriteCostIcon;
    private UISprite spriteIcon;
    private UISprite spriteAmountIcon;
    private UISprite spriteBanner;

    private ButtonNGUI buttonBuy;
    private StoreItemDef storeItemDef;

    private AnimatedSprite fxBuy;

    void Awake()
    {
        buttonBuy = transform.Find("buttonBuy").GetComponent<ButtonNGUI>();
        labelName = transform.Find("labelName").GetComponent<UILabel>();
        labelAmount = buttonBuy.transform.Find("labelAmount").GetComponent<UILabel>();
        labelAmountOld = labelAmount.transform.Find("labelAmountOld").GetComponent<UILabel>();
        labelDesc = transform.Find("labelDesc").GetComponent<UILabel>();
        labelCostIAP = transform.Find("labelCost").GetComponent<UILabel>();
        labelCost = buttonBuy.transform.Find("labelCost").GetComponent<UILabel>();
        labelQuantity = buttonBuy.transform.Find("labelQuantity").GetComponent<UILabel>();
        spriteIcon = buttonBuy.transform.Find("spriteIcon").GetComponent<UISprite>();
        spriteAmountIcon = labelAmount.transform.Find("spriteIcon").GetComponent<UISprite>();
        spriteCostIcon = labelCost.transform.Find("spriteIcon").GetComponent<UISprite>();
        spriteBanner = transform.Find("spriteBanner").GetComponent<UISprite>();
        fxBuy = GetComponentInChildren<AnimatedSprite>();

        buttonBuy.ClickCallback = Buy;
        fxBuy.gameObject.SetActive(false);
    }

    public void Init(StoreItemDef _storeItem)
    {
        storeItemDef = _storeItem;
        Refresh();
    }

    public void Refresh()
    {
        // The sale modifier is read before the null check, so it is fetched even when no def has
        // been set.
        float saleMod = ServerManager.GetSalesAmount();
        if (storeItemDef != null)
        {
            // NGUI's [s] tag strikes through the base value; this label is visible only while the
            // item is on sale.
            labelAmountOld.text = "[s]" + storeItemDef.value.ToString();
            labelAmountOld.gameObject.SetActive(storeItemDef.IsOnSale() == true);
            // On sale the modifier is added as a fraction of the base value: value 100 with
            // saleMod 0.5 gives 150, shown as +150 because N0 rounds to a whole number with group
            // separators.
            float amount = (storeItemDef.IsOnSale() == true) ? storeItemDef.value + (storeItemDef.value * saleMod) : storeItemDef.value;
            labelAmount.text = "+" + amount.ToString("N0");
            // IAP items show the granted amount and a store price; other items show the gem cost,
            // and only when it is above zero.
            labelAmount.gameObject.SetActive(storeItemDef.category == eStoreItemCategory.IAP);
            labelCost.gameObject.SetActive (storeItemDef.category != eStoreItemCategory.IAP && storeItemDef.GetCost() > 0);
            labelCostIAP.gameObject.SetActive(storeItemDef.category == eStoreItemCategory.IAP);
            // The cost turns red when HasResources reports too few gems for the cost truncated to
            // int.
            labelCost.color = (GameManager.Instance.HasResources(eResources.Gems, (int)storeItemDef.GetCost()) == true) ? Color.white : Color.red;
            labelCost.text = storeItemDef.GetCost().ToString();
            if (storeItemDef.disabled == false && storeItemDef.category == eStoreItemCategory.IAP)
            {
                // Disabled IAP items skip the product lookup, so labelCostIAP keeps whatever text
                // it already had.
                labelCostIAP.text = UnityServices.GetProduct(storeItemDef.bundleID).localizedPrice;
            }
            labelQuantity.text = (storeItemDef.itemType == eStoreItemTypes.Boost) ? "x" + storeItemDef.value.ToString() : string.Empty;
            labelName.text = storeItemDef.name.ToUpper();

            // The name is uppercased first, so its placeholder has to be written as [VALUE]; the
            // description is not uppercased and uses [value], formatted with no decimals.
            labelName.text = labelName.text.Replace("[VALUE]", storeItemDef.GetModifiedValue().ToString());

            labelName.gameObject.SetActive(storeItemDef.category != eStoreItemCategory.IAP);
            labelDesc.text = storeItemDef.desc;
            labelDesc.text = labelDesc.text.Replace("[value]", storeItemDef.GetModifiedValue().ToString("0"));

            spriteIcon.spriteName = "storeItemIcon_" + storeItemDef.id.ToString();

            // Boost items replace the name, description and icon with those of the BoostDef whose
            // id is subValue, discarding the uppercased name and its [VALUE] substitution; their
            // quantity label shows x followed by value.
            if (storeItemDef.itemType == eStoreItemTypes.Boost)
            {
                BoostDef boostDef = BoostData.GetDefByID((int)storeItemDef.subValue);
                labelName.text = boostDef.name;
                labelDesc.text = boostDef.desc;
                spriteIcon.spriteName = "boostIcon_" + storeItemDef.subValue.ToString();
                spriteIcon.SetDimensions(40, 40);
            }
            // The banner sprite name is built from the lowercased name of the flag enum value.
            spriteBanner.spriteName = "storeflag_" + storeItemDef.flag.ToString().ToLower();
        }
    }

    private void Buy()
    {
        bool isIAP = false;
        bool bought = false;
        // Only the three gem-priced types check the balance here. They and the ad type call Use
        // themselves, the IAP types defer to the store, and the chest types hand the def id to a
        // confirmation popup.
        switch (storeItemDef.itemType)
        {
            case eStoreItemTypes.ConvertToGold:
                if (GameManager.Instance.HasResources(eResources.Gems, (int)storeItemDef.GetCost()) == true)
                {
                    storeItemDef.Use();
                    bought = true;
                }
                break;
            case eStoreItemTypes.ConvertToIron:
                if (GameManager.Instance.HasResources(eResources.Gems, (int)storeItemDef.GetCost()) == true)
                {
                    storeItemDef.Use();
                    bought = true;
                }
                break;
            case eStoreItemTypes.Gems:
                isIAP = true;
                break;
            case eStoreItemTypes.StarterPackage:
                isIAP = true;
                break;
            case eStoreItemTypes.WatchAdForGold:
                // Use runs only from the completion callback of the video ad.
                AdsManager.ShowVideoAd(true, OnWatchedAdForGold);
                break;
            case eStoreItemTypes.Boost:
                if (GameManager.Instance.HasResources(eResources.Gems, (int)storeItemDef.GetCost()) == true)
                {
                    storeItemDef.Use();
                    bought = true;
                }
                break;
            case eStoreItemTypes.BlueprintCrate:
                UIManager.Instance.SetPopup(ePopups.ChestConfirm, new object[] { storeItemDef.id });
                break;
            case eStoreItemTypes.SquireChest:
                UIManager.Instance.SetPopup(ePopups.ChestConfirm, new object[] { storeItemDef.id });
                break;
            case eStoreItemTypes.KingChest:
                UIManager.Instance.SetPopup(ePopups.ChestConfirm, new object[] { storeItemDef.id });
                break;
            default:

                break;
        }

        if (isIAP == true)
        {
            // Input is blocked with a click shield before the store request starts.
            UIManager.Instance.SetClickshield(true, "WAITING FOR STORE RESPONSE...");
            UnityServices.BuyProduct(storeItemDef.bundleID);
        }

        // Runs after every branch, including ones that bought nothing, so all shop items redraw
        // their costs against the current gem balance.
        UIManager.RefreshShopItems();

        // The effect plays only when gems were spent here.
        if (bought == true)
        {
            fxBuy.gameObject.SetActive(true);
            fxBuy.Play();
        }
    }

    private void OnWatchedAdForGold()
    {
        storeItemDef.Use();
    }
}
