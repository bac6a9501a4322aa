/*
 * Shows the key items in a scrolling grid with a collected/total label. The rows are built from
 * KeyItemData on the first Init, then every Init refreshes the rows and the label.
 */
using System.Collections.Generic;
using UnityEngine;

public class CmpGuidePageKeyItems0 : CmpGuidePage
{
    private UIScrollView scrollview;
    private UIGrid grid;
    private UILabel labelComplete;
    private List<CmpKeyItem> gridItems = new List<CmpKeyItem>();

    void Awake()
    {
        scrollview = transform.Find("scrollview").GetComponent<UIScrollView>();
        grid = scrollview.transform.Find("grid").GetComponent<UIGrid>();
        labelComplete = transform.Find("labelComplete").GetComponent<UILabel>();
    }
    public override void Init()
    {
        // Rows are built only while the list is empty.
        if (gridItems.Count == 0)
            Populate(KeyItemData.Data);
        RefreshItems();
    }
    public void RefreshItems()
    {
        for (int i = 0; i < gridItems.Count; i++)
        {
            gridItems[i].Refresh();
        }

        // Collected items over total items, for example "3/12".
        labelComplete.text = KeyItemData.CollectedItems + "/" + KeyItemData.TotalItems;
    }
    void Populate(KeyItemDef[] items = null)
    {
        if (items != null)
        {
            for (int i = 0; i < items.Length; i++)
            {
                GameObject o = NGUITools.AddChild(grid.transform.gameObject, Resources.Load("ui/CmpKeyItem") as GameObject);
                o.GetComponent<CmpKeyItem>().Init(items[i]);
                gridItems.Add(o.GetComponent<CmpKeyItem>());
            }
        }

        // With a null array, only this layout and scroll reset runs.
        grid.repositionNow = true;
        grid.Reposition();
        scrollview.ResetPosition();
    }
}
