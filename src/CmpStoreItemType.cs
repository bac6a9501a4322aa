/*
 * A store category tab. Awake finds the icon and sale badge children and wires the tab's button to
 * Select. Init sets the icon from the lowercased category name and shows the badge only when
 * StoreItemData reports a sale for that category. Select asks the shop subscreen to switch to this
 * category, and SetSelected tints and raises the tab.
 */
using UnityEngine;

public class CmpStoreItemType : MonoBehaviour
{
	UISprite spriteIcon;
    UISprite spriteSale;
	ButtonNGUI buttonSelect;
    public eStoreItemCategory storeItemCategory;

	// Use this for initialization
	void Awake() 
	{
		spriteIcon = transform.Find("spriteIcon").GetComponent<UISprite>();
        spriteSale = transform.Find("spriteSale").GetComponent<UISprite>();

		buttonSelect = GetComponentInChildren<ButtonNGUI>();
		buttonSelect.ClickCallback = Select;

    }

	public void Init(eStoreItemCategory _storeItemCategory)
	{
        this.storeItemCategory = _storeItemCategory;
        // The icon name is built from the lowercased enum name, so a category named Foo uses the
        // sprite "icon_store_foo".
        spriteIcon.spriteName = "icon_store_" + storeItemCategory.ToString().ToLower();
        spriteSale.gameObject.SetActive(StoreItemData.CategoryHasSale(storeItemCategory));
	}

	public void Select()
	{
        (UIManager.Instance.SubScreens[(int)eSubscreen.Shop] as SubScreenShop).SetCategory(this.storeItemCategory);
	}

	public void SetSelected(bool isSelected)
	{
        spriteIcon.color = isSelected ? TinyUtils.HexToColor("D3FFF7FF") : Color.white;
        // A selected tab is lifted 35 units. Its x is kept and its z is forced to 0.
        int offset = isSelected ? 35 : 0;
        transform.localPosition = new Vector3(transform.localPosition.x, offset, 0.0f);
	}
}
