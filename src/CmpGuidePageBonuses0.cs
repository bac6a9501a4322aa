/*
 * Lists every bonus across two grids: additive bonuses go in the right grid and all other types in
 * the left. Init first regenerates the bonuses applied to the active player. It then builds the
 * rows on the first call only, and refreshes every row on each call.
 */
using System.Collections.Generic;
using UnityEngine;

public class CmpGuidePageBonuses0 : CmpGuidePage
{
    private UIScrollView scrollview;
    private UIGrid gridL;
    private UIGrid gridR;
    private UILabel labelComplete;
    private CmpBonus prefab;
    private List<CmpBonus> gridItems = new List<CmpBonus>();

    void Awake()
    {
        // The prefab is loaded once here and cloned for every row.
        prefab = Resources.Load<CmpBonus>("ui/CmpBonus");
        scrollview = transform.Find("scrollview").GetComponent<UIScrollView>();
        gridL = scrollview.transform.Find("gridL").GetComponent<UIGrid>();
        gridR = scrollview.transform.Find("gridR").GetComponent<UIGrid>();
    }

    private List<BonusDef> appliedBonuses = new List<BonusDef>();

    public override void Init()
    {
        // generating bonuses applied to active player
        BonusData.GenerateAppliedBonuses();
        // Rows are built only the first time; later Inits only refresh them.
        if (gridItems.Count == 0)
            Populate();
        RefreshItems();
    }
    public void RefreshItems()
    {
        for (int i = 0; i < gridItems.Count; i++)
        {
            gridItems[i].Refresh();
        }
    }
    void Populate()
    {
        BonusDef def;
        for (int i = 0; i < BonusData.Data.Length; i++)
        {
            def = BonusData.Data[i];
            GameObject o;
            // The grid is chosen by type alone, so any new bonus type falls into the left grid.
            if (def.type == eBonusType.Additive)
                o = NGUITools.AddChild(gridR.transform.gameObject, prefab.gameObject);
            else
                o = NGUITools.AddChild(gridL.transform.gameObject, prefab.gameObject);
            o.GetComponent<CmpBonus>().Init(def);
            gridItems.Add(o.GetComponent<CmpBonus>());
        }

        // Both grids are repositioned, since either one may have received rows.
        gridL.repositionNow = true;
        gridL.Reposition();

        gridR.repositionNow = true;
        gridR.Reposition();

        scrollview.ResetPosition();
    }
}
