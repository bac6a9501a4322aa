/*
 * Runs the store screen, with category tabs in a bottom strip and a scrolling grid of items for
 * the chosen category. Init builds the tabs once, for every available category except Special, and
 * then selects IAP. SetCategory rebuilds the item grid through the PopulateCR coroutine only when
 * the category changes or the grid is empty. It also moves the selection sprite under the chosen
 * tab and centres that tab. The subtitle shows either a hint for the category or a sale banner,
 * which Update redraws about once a second.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

public class SubScreenShop : GameSubScreen
{
 private Transform anchorBottom;
 private UIScrollView scrollviewContents;
 private UIScrollView scrollviewSelect;
 private UIGrid gridContents;
 private UIGrid gridSelect;
 private UILabel labelSubTitle;
 private UISprite spriteSelected;
 private List<CmpStoreItem> gridItems = new List<CmpStoreItem>();
 private List<CmpStoreItemType> gridItemTypes = new List<CmpStoreItemType>();
 private eStoreItemCategory curCategory;
 /// <summary>
 /// Indexed by the category enum, one entry per category.
 /// </summary>
 private string[] subTitles = new string[(int)eStoreItemCategory.COUNT];
 /// <summary>
 /// Seconds since the last subtitle redraw; it resets each time it passes 1.
 /// </summary>
 private float salesUpdateTimer = 0;

 public override void Awake()
 {
  base.Awake();

  anchorBottom = transform.Find("anchorBottom");
  scrollviewContents = transform.Find("scrollview").GetComponent<UIScrollView>();
  scrollviewSelect = anchorBottom.Find("scrollviewSelect").GetComponent<UIScrollView>();
  gridContents = scrollviewContents.transform.Find("grid").GetComponent<UIGrid>();
  gridSelect = scrollviewSelect.transform.Find("grid").GetComponent<UIGrid>();

  labelSubTitle = transform.Find("labelSubTitle").GetComponent<UILabel>();
  spriteSelected = scrollviewSelect.transform.Find("spriteSelected").GetComponent<UISprite>();
  
  transform.Find("buttonClose").GetComponent<ButtonNGUI>().ClickCallback = Exit;

  this.subTitles[(int)eStoreItemCategory.IAP] = "Purchase any Gem bundle to remove ads!";
  this.subTitles[(int)eStoreItemCategory.Chest] = "Chests contain Currency, Blueprints and Smith orbs!";
  this.subTitles[(int)eStoreItemCategory.Boost] = "Use Boosts to improve your smithing performance!";
  this.subTitles[(int)eStoreItemCategory.Trade] = "Swap your Gems for other resources!";
  this.subTitles[(int)eStoreItemCategory.WatchAds] = "Need some resources? Watch a short ad for some!";
  // Special never gets a tab, so its subtitle stays empty.
  this.subTitles[(int)eStoreItemCategory.Special] = string.Empty;
 }

 public override void Init(Context ctx = null)
 {
  base.Init(ctx);

  // The tabs are built only on the first Init, and later opens reuse them.
  if(gridItemTypes.Count == 0)
  {
   for(int i = 0; i < (int)eStoreItemCategory.COUNT; i++)
   {
    eStoreItemCategory cat = (eStoreItemCategory)i;
    
    // Only load if available:
    if(cat != eStoreItemCategory.Special && StoreItemData.IsCategoryAvailable(cat))
    {
     GameObject item = NGUITools.AddChild(gridSelect.gameObject, Resources.Load("ui/CmpStoreItemType") as GameObject);
     item.GetComponent<CmpStoreItemType>().Init(cat);
     item.transform.localScale = new Vector3(1, 1, 1);

     gridItemTypes.Add(item.GetComponent<CmpStoreItemType>());
    }
   }

   gridSelect.repositionNow = true;
   gridSelect.Reposition();
   scrollviewSelect.ResetPosition();
  }

  // Every Init returns to the IAP tab.
  SetCategory(eStoreItemCategory.IAP);
  RefreshItems();
 }

 public void SetCategory(eStoreItemCategory cat)
 {
  // Reselecting the current category keeps its grid. The empty-grid test still lets the first
  // selection build items even when cat already equals curCategory.
  if(cat != curCategory || gridItems.Count == 0)
  {
   this.curCategory = cat;
   StartCoroutine(PopulateCR(curCategory));
  }
  
  for(int i = 0; i < gridItemTypes.Count; i++)
  {
   gridItemTypes[i].SetSelected(gridItemTypes[i].storeItemCategory == this.curCategory);
   if(gridItemTypes[i].storeItemCategory == this.curCategory)
   {
    float xPos = gridItemTypes[i].transform.localPosition.x;
    // The selection sprite takes the tab's x position; y stays fixed at 44.
    spriteSelected.transform.localPosition = new Vector3(xPos, 44, 0f);
    gridItemTypes[i].GetComponentInChildren<UICenterOnClick>().OnClick();
   }
  }

  // PopulateCR runs up to its first yield before this point. When switching categories, gridItems
  // is already empty here; on a first build, the new items already exist and are refreshed.
  RefreshItems();
 }

 public void RefreshItems()
 {
  for(int i = 0; i < gridItems.Count; i++)
   gridItems[i].Refresh();

  // Decorations
  transform.Find("spriteSale").gameObject.SetActive(StoreItemData.CategoryHasSale(curCategory));

  // Update 
  UIManager.Instance.ScreenStart.UpdateUI();
  UpdateSalesTime();
 }

 private void Update()
 {
  // Throttles the subtitle redraw, so the sale countdown updates about once a second rather than
  // every frame.
  salesUpdateTimer += Time.deltaTime;
  if(salesUpdateTimer > 1f)
  {
   salesUpdateTimer = 0f;
   UpdateSalesTime();
  }
 }

 private void UpdateSalesTime()
 {
  float amount = ServerManager.GetSalesAmount();
  // An amount of 0.25 gives "25% More Gems".
  string amountStr = (Mathf.RoundToInt(amount * 100f) + "% More Gems");
  string timeStr = ServerManager.GetSalesTimeLeft();
  string subTitle;

  if(StoreItemData.CategoryHasSale(curCategory))
  {
   subTitle = "SALE! [" + C.UIColors[(int)eUIColors.Orange] + "]" + amountStr + "[-] for [" + C.UIColors[(int)eUIColors.Button] + "]" + timeStr + "[-]";
  }
  else
  {
   subTitle = subTitles[(int)curCategory];

   // A positive stats[12] replaces the IAP hint with a fixed line.
   if(SaveManager.ActivePlayer.stats[12] > 0f && curCategory == eStoreItemCategory.IAP)
    subTitle = "It's dangerous to go alone...";
  }

  // Unity's bool conversion also treats a destroyed label as false, so no text is written to it.
  if(labelSubTitle)
  {
   labelSubTitle.text = subTitle;
  }
 }

 private IEnumerator PopulateCR(eStoreItemCategory cat)
 {
  if(gridItems.Count > 0)
  {
   // len is read once and index 0 is removed on each pass, so every item is destroyed even as the
   // list shrinks.
   for(int i = 0, len = gridItems.Count; i < len; i++)
   {
    Destroy(gridItems[0].gameObject);
    gridItems.RemoveAt(0);
   }

   // Destroy takes effect later in the frame, so the wait lets Reposition lay out the grid without
   // the removed children.
   yield return new WaitForEndOfFrame();
   gridContents.repositionNow = true;
   gridContents.Reposition();
   scrollviewContents.ResetPosition();
  }
  
  List<StoreItemDef> items = new List<StoreItemDef>();
  for(int n = 0; n < StoreItemData.Data.Length; n++)
  {
   StoreItemDef def = StoreItemData.Data[n];
   // Only enabled items of this category whose IsAvailable check passes are shown; an empty result
   // leaves an empty grid.
   if(!def.disabled && def.category == cat && def.IsAvailable())
    items.Add(def);
  }

  if(items.Count > 0)
  {
   for(int i = 0; i < items.Count; i++)
   {
    GameObject item = NGUITools.AddChild(gridContents.gameObject, Resources.Load("ui/CmpStoreItem") as GameObject);
    item.GetComponent<CmpStoreItem>().Init(items[i]);
    item.transform.localScale = new Vector3(1, 1, 1);
    gridItems.Add(item.GetComponent<CmpStoreItem>());
   }
  }

  // Waits so the new children are in place before the grid is laid out, then centres the active
  // tab again.
  yield return new WaitForEndOfFrame();
  gridContents.repositionNow = true;
  gridContents.Reposition();
  scrollviewContents.ResetPosition();
  for(int i = 0; i < gridItemTypes.Count; i++)
   if(gridItemTypes[i].storeItemCategory == curCategory)
    gridItemTypes[i].GetComponentInChildren<UICenterOnClick>().OnClick();
 }
}
