/*
 * Shows the blueprints held in GameManager.Instance.blueprintsFound as a grid of cards that fade
 * in one at a time. Init takes that list, sorts a copy, sets the quantity label, and starts
 * Sequence. Sequence slides the info panel in from the left and runs PopulateCR, which rebuilds
 * the cards. The skip button has alpha 0 until every card has started fading in. Pressing it
 * clears the shared list and exits.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class SubScreenBlueprintsFound : GameSubScreen {

    //Vars
    UIWidget containerSkip;
    UIWidget containerInfo;
    UIWidget containerAmount;

    UIScrollView scrollView;
    UIGrid grid;

    UILabel labelQuantity;

    /// <summary>
    /// Holds the sorted copy built in Init, not GameManager's own list, so reordering it leaves the
    /// shared list unchanged.
    /// </summary>
    List<BuildPatternDef> blueprints = new List<BuildPatternDef>();
    /// <summary>
    /// Holds the widgets of the cards created by the last PopulateCR, so a later run can destroy
    /// them before building new ones.
    /// </summary>
    List<UIWidget> cmpList = new List<UIWidget>();

    //Methods
    public override void Awake() {
        base.Awake();
        containerSkip = transform.Find("anchorBottomRight").transform.Find("containerSkip").GetComponent<UIWidget>();
        containerInfo = transform.Find("containerInfo").GetComponent<UIWidget>();
        containerAmount = containerInfo.transform.Find("containerAmount").GetComponent<UIWidget>();
        scrollView = containerInfo.transform.Find("scrollview").GetComponent<UIScrollView>();
        grid = scrollView.GetComponentInChildren<UIGrid>();

        labelQuantity = containerAmount.transform.GetComponentInChildren<UILabel>();

        //Setup
        containerSkip.GetComponentInChildren<ButtonNGUI>().ClickCallback = Hide;
    }
    public override void Init(Context ctx = null) {
        base.Init(ctx);
        blueprints = GameManager.Instance.blueprintsFound;
        for (int i = 0; i < blueprints.Count; i++) {
            Debug.Log("Blueprint Name: " + blueprints[i].name + " - Blueprint ID: " + blueprints[i].ID);
        }
        // Sorts by IsNewBlueprint descending, then by rarity cast to int descending. For example,
        // two entries with equal IsNewBlueprint are placed rarity 3 before rarity 1.
        blueprints = blueprints.OrderByDescending(o => o.IsNewBlueprint).ThenByDescending(o => (int)o.rarity).ToList();
        // Disabled blueprints are left out of the count, as PopulateCR never shows them.
        labelQuantity.text = "x" + blueprints.Count(o => !o.disabled);

        Reset();
        StartCoroutine(Sequence());

    }
    private void Hide() {
        // Clears the shared list rather than the sorted copy, so those blueprints are not listed
        // again on a later Init.
        GameManager.Instance.blueprintsFound.Clear();
        Exit();
    }
    private void Reset() {
        containerSkip.alpha = 0;
    }
    IEnumerator Sequence() {
        StartCoroutine(TinyUtils.Move(containerInfo.transform, new Vector3(-1200, 0, 0), new Vector3(0, 0, 0), 0.4f, AnimCurves.Instance.animCurves[(int)eAnimCurves.ExpoOut]));

        StartCoroutine(PopulateCR());

        yield return null;
    }

    IEnumerator PopulateCR() {

        //DELETE PREV
        if (cmpList.Count > 0) {
            // The increment step subtracts and then adds one, so i stays at 0. Each pass destroys
            // and removes the first card until the list is empty.
            for (int i = 0; i < cmpList.Count; i--, i++) {
                Destroy(cmpList[i].gameObject);
                cmpList.RemoveAt(i);
            }
        }

        // Unity's Destroy takes effect at the end of the frame, so this wait lets the old cards
        // leave the grid before the new layout.
        yield return new WaitForSeconds(0.05f);

        //Load
        scrollView.ResetPosition();

        for (int i = 0; i < blueprints.Count; i++) {
            BuildPatternDef def = blueprints[i];
            if (!def.disabled) {

                GameObject card = NGUITools.AddChild(grid.gameObject, Resources.Load("UI/CmpBlueprintFound") as GameObject);
                card.GetComponent<CmpBlueprintFound>().Init(def);
                cmpList.Add(card.GetComponent<UIWidget>());
            }
        }
        // Resets the scroll and repositions the grid once every card has been added, so the layout
        // covers the full set.
        scrollView.ResetPosition();
        grid.Reposition();

        // Cards are hidden only after layout, so their positions are already set when the
        // staggered fade below reveals them.
        foreach (UIWidget cmp in cmpList) {
            cmp.alpha = 0;
        }
        yield return new WaitForSeconds(0.25f);

        for (int i = 0; i < cmpList.Count; i++) {

            // Each card starts fading 0.15 s after the previous one and plays a page-turn sound.
            // With four cards, the last one starts 0.45 s after the first.
            StartCoroutine(TinyUtils.Fade(cmpList[i], 0f, 1, 0.2f));
            SoundManager.Instance.Play2DSound(eSFX.UI_Pageturn, 0.75f);

            yield return new WaitForSeconds(0.15f);
        }

        // With no enabled blueprints, the loop is skipped and the skip button fades in right after
        // the 0.25 s pause.
        StartCoroutine(TinyUtils.Fade(containerSkip, 0f, 1, 0.25f));
    }
}
