/*
 * Shows the achievements in a scrolling grid. Init builds the rows once from AchievementData and
 * refreshes every row and the completed/total label. It then centres the first achievement that
 * can be collected. Other code can reach the current page through Instance and read the row list.
 */
using System.Collections.Generic;
using UnityEngine;

public class CmpGuidePageAchievements0 : CmpGuidePage
{
    /// <summary>
    /// Instance and gridItems are static; a new page clears the list in Awake, so a rebuilt page
    /// fills its own grid.
    /// </summary>
    public static CmpGuidePageAchievements0 Instance;
    public static CmpAchievement ScrolledToItem;
    private UIScrollView scrollview;
    private UIGrid grid;
    private UILabel labelComplete;

    void Awake()
    {
        Instance = this;
        gridItems.Clear();
        scrollview = transform.Find("scrollview").GetComponent<UIScrollView>();
        grid = scrollview.transform.Find("grid").GetComponent<UIGrid>();
        labelComplete = transform.Find("labelComplete").GetComponent<UILabel>();
    }

    public static List<CmpAchievement> gridItems = new List<CmpAchievement>();

    public override void Init()
    {
        // Rows are built only while the list is empty, so later Init calls only refresh existing
        // rows.
        if (gridItems.Count == 0)
            Populate(AchievementData.Data);
        RefreshItems();
        GetAFinishedAchievementAndScrollToIt();
    }

    // scroll to a cmpachievement that you can collect on init.
    public static void GetAFinishedAchievementAndScrollToIt()
    {
        // Reset first, so ScrolledToItem stays null when nothing is collectable and no scroll
        // happens.
        ScrolledToItem = null;
        for (int i = 0; i < gridItems.Count; i++)
        {
            if (gridItems[i].achieveDef.CanCollect)
            {
                ScrolledToItem = gridItems[i];
                break;
            }
        }
        // The row's centre-on-child component scrolls the view so that this row is centred.
        if (ScrolledToItem != null)
            ScrolledToItem.centerChild.OnClick();
    }

    public void RefreshItems()
    {
        for (int i = 0; i < gridItems.Count; i++)
        {
            gridItems[i].Refresh();
        }

        // The label reads as done over total, for example "12/40".
        labelComplete.text = AchievementData.GetCounts()[0] + "/" + AchievementData.GetCounts()[1];
    }
    void Populate(AchievementDef[] items = null)
    {
        if (items != null)
        {
            for (int i = 0; i < items.Length; i++)
            {
                // Each row is a new child made from the ui/CmpAchievement prefab, which is loaded
                // once per item.
                GameObject o = NGUITools.AddChild(grid.transform.gameObject, Resources.Load("ui/CmpAchievement") as GameObject);
                o.GetComponent<CmpAchievement>().Init(items[i]);
                gridItems.Add(o.GetComponent<CmpAchievement>());
            }
        }

        // Forcing a reposition lays out the new rows, and ResetPosition returns the view to its
        // start. With a null array, only this layout step runs.
        grid.repositionNow = true;
        grid.Reposition();
        scrollview.ResetPosition();
    }
}
