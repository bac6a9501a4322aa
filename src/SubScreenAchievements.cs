/*
 * Shows the achievements list in an NGUI scroll view. Awake wires the close button and finds the
 * grid and the completion label. Init builds one CmpAchievement per AchievementData.Data entry
 * only on its first call. RefreshItems then updates every built item and the completed/total
 * label.
 */
using System.Collections.Generic;
using UnityEngine;

public class SubScreenAchievements : GameSubScreen
{
 private UIScrollView scrollview;
 private UIGrid grid;
 private UILabel labelComplete;

 private List<CmpAchievement> gridItems = new List<CmpAchievement>();

 public override void Awake()
 {
  base.Awake();

  transform.Find("buttonClose").GetComponent<ButtonNGUI>().ClickCallback = Exit;
  scrollview = transform.Find("scrollview").GetComponent<UIScrollView>();
  grid = scrollview.transform.Find("grid").GetComponent<UIGrid>();

  labelComplete = transform.Find("labelComplete").GetComponent<UILabel>();
 }

 public override void Init(Context ctx = null)
 {
  base.Init(ctx);

  // Items are built only on the first Init; later calls keep the same gridItems and only refresh
  // them.
  if(gridItems.Count == 0)
   Populate(AchievementData.Data);
  RefreshItems();
 }

 public void RefreshItems()
 {
  for(int i = 0; i < gridItems.Count; i++)
   gridItems[i].Refresh();

  int[] counts = AchievementData.GetCounts();
  // counts[0] goes before the slash and counts[1] after it, so 3 and 10 show as "3/10".
  labelComplete.text = counts[0] + "/" + counts[1];
 }

 #region GRID
 private void Populate(AchievementDef[] items = null)
 {
  if(items != null)
  {
   for(int i = 0; i < items.Length; i++)
   {
    GameObject item = NGUITools.AddChild(grid.gameObject, Resources.Load("ui/CmpAchievement") as GameObject);
    item.GetComponent<CmpAchievement>().Init(items[i]);
    item.transform.localScale = new Vector3(1, 1, 1);
    gridItems.Add(item.GetComponent<CmpAchievement>());
   }
  }

  // Runs even when items is null, so the grid is laid out and the scroll view reset in every case.
  grid.repositionNow = true;
  grid.Reposition();
  scrollview.ResetPosition();
 }
 #endregion
}
