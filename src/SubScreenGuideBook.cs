/*
 * Runs the guide book sub-screen: a set of tabs, each a container of pages, with left and right
 * page buttons and a page counter. Awake finds the child widgets by name, wires the buttons and
 * attaches page components. Init then shows the current tab and plays the opening animation. Tab
 * clicks go through SetTab, and page moves go through the CurPage setter, which starts SetPageCR
 * to fade pages and refresh the buttons, label and tab notification flashes. curTab, curPage and
 * lastPage are shared by all of these, and every page lookup is relative to the current tab's
 * container.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SubScreenGuideBook : GameSubScreen {

    public enum eGuideTabs {
        Tips,
        Stats,
        Achievements,
        KeyItems,
        Bonuses,

        COUNT
    }
    /// <summary>
    /// Indexes containerPages, buttonTabs and tabPageCounts. Init reuses it, so reopening the book
    /// shows the last tab viewed.
    /// </summary>
    public eGuideTabs curTab = eGuideTabs.Tips;

    /// <summary>
    /// lastPage holds the page shown before the latest CurPage assignment; SetPageCR fades that
    /// page out.
    /// </summary>
    int curPage = 0;
    int lastPage = 0;
    /// <summary>
    /// Counts right presses made while already on the last page; SetPageCR sets it back to zero on
    /// every page change.
    /// </summary>
    int easterEggCounter = 0;

    UIWidget container;
    UIWidget containerBook;

    UIWidget containerTabButtons;

    /// <summary>
    /// Indexed by eGuideTabs. Each entry holds children named containerPage0, containerPage1 and so
    /// on, and the Tips entry also has containerPage99.
    /// </summary>
    UIWidget[] containerPages = new UIWidget[(int)eGuideTabs.COUNT];

    UILabel labelPage;
    ButtonNGUI buttonPageL;
    ButtonNGUI buttonPageR;

    public ButtonNGUI[] buttonTabs = new ButtonNGUI[(int)eGuideTabs.COUNT];
    /// <summary>
    /// Page counts in eGuideTabs order: Tips has 5 pages (indexes 0 to 4) and every other tab has
    /// 1. Page 99 lies outside these counts, which is how SetPageCR and ButtonL detect it.
    /// </summary>
    public int[] tabPageCounts = new int[] { 5, 1, 1, 1, 1 };

    /// <summary>
    /// The setter calls Exit on the outgoing page's CmpGuidePage, if it has one, and records that
    /// page in lastPage. It then starts SetPageCR for the new page. It plays the page-turn sound on
    /// every assignment, including the reset to 0 in SetTab.
    /// </summary>
    public int CurPage {
        get { return curPage; }
        set {

            //Hide Last Page
            CmpGuidePage removePage = containerPages[(int)curTab].transform.Find("containerPage" + curPage.ToString()) != null ? containerPages[(int)curTab].transform.Find("containerPage" + curPage.ToString()).GetComponent<CmpGuidePage>() : null;

            if (removePage != null) {
                removePage.Exit();
            }

            lastPage = curPage;

            curPage = value;

            SetPage(curPage);

            SoundManager.Instance.Play2DSound(eSFX.UI_Pageturn);
        }
    }

    public override void Awake() {
        base.Awake();

        // The top-right close button plays the closing animation, which ends in Exit.
        transform.Find("containerTopRight").GetComponentInChildren<ButtonNGUI>().ClickCallback = () => { StartCoroutine(SequenceEnd()); };

        container = transform.Find("container").GetComponent<UIWidget>();
        containerBook = container.transform.Find("containerBook").GetComponent<UIWidget>();
        containerTabButtons = container.transform.Find("containerTabs").GetComponent<UIWidget>();

        containerPages[(int)eGuideTabs.Tips] = container.transform.Find("containerTips").GetComponent<UIWidget>();
        containerPages[(int)eGuideTabs.Stats] = container.transform.Find("containerStats").GetComponent<UIWidget>();
        containerPages[(int)eGuideTabs.Achievements] = container.transform.Find("containerAchievements").GetComponent<UIWidget>();
        containerPages[(int)eGuideTabs.KeyItems] = container.transform.Find("containerKeyItems").GetComponent<UIWidget>();
        containerPages[(int)eGuideTabs.Bonuses] = container.transform.Find("containerBonuses").GetComponent<UIWidget>();

        labelPage = containerBook.transform.Find("labelPage").GetComponent<UILabel>();
        buttonPageL = containerBook.transform.Find("buttonL").GetComponent<ButtonNGUI>();
        buttonPageR = containerBook.transform.Find("buttonR").GetComponent<ButtonNGUI>();

        buttonPageL.ClickCallback = ButtonL;
        buttonPageR.ClickCallback = ButtonR;

        // Tab buttons must be named buttonTab0 to buttonTab4 in eGuideTabs order, because
        // buttonTabs[i] is later treated as tab i.
        for (int i = 0; i < (int)eGuideTabs.COUNT; i++) {
            buttonTabs[i] = containerTabButtons.transform.Find("buttonTab" + i.ToString()).GetComponent<ButtonNGUI>();
        }


        buttonTabs[(int)eGuideTabs.Tips].ClickCallback = ButtonTab0;
        buttonTabs[(int)eGuideTabs.Stats].ClickCallback = ButtonTab1;
        buttonTabs[(int)eGuideTabs.Achievements].ClickCallback = ButtonTab2;
        buttonTabs[(int)eGuideTabs.KeyItems].ClickCallback = ButtonTab3;
        buttonTabs[(int)eGuideTabs.Bonuses].ClickCallback = ButtonTab4;


        // Only page 0 of each tab and Tips page 99 get a page component here; SetPageCR calls Init
        // only on pages that carry one.
        containerPages[(int)eGuideTabs.Tips].transform.Find("containerPage0").gameObject.AddComponent<CmpGuidePageTips0>();
        containerPages[(int)eGuideTabs.Tips].transform.Find("containerPage99").gameObject.AddComponent<CmpGuidePageTips99>();
        containerPages[(int)eGuideTabs.Stats].transform.Find("containerPage0").gameObject.AddComponent<CmpGuidePageStats0>();
        containerPages[(int)eGuideTabs.Achievements].transform.Find("containerPage0").gameObject.AddComponent<CmpGuidePageAchievements0>();
        containerPages[(int)eGuideTabs.KeyItems].transform.Find("containerPage0").gameObject.AddComponent<CmpGuidePageKeyItems0>();
        containerPages[(int)eGuideTabs.Bonuses].transform.Find("containerPage0").gameObject.AddComponent<CmpGuidePageBonuses0>();
    }


    #region UI BUTTONS
    /// <summary>
    /// Clicking the tab that is already open does nothing, so the current page, its sound and its
    /// fade are not replayed.
    /// </summary>
    void ButtonTab0() {
        if (curTab != eGuideTabs.Tips) {
            SetTab(SubScreenGuideBook.eGuideTabs.Tips);
        }
    }

    void ButtonTab1() {
        if (curTab != eGuideTabs.Stats) {

            // Each tab's buttonNotif flag marks it as seen and stops its flashing; Tips has no flag.
            SaveManager.ActivePlayer.buttonNotif[(int)eButtonNotifs.GuideBookStats] = 1;

            SetTab(SubScreenGuideBook.eGuideTabs.Stats);
        }
    }

    void ButtonTab2() {
        if (curTab != eGuideTabs.Achievements) {

            SaveManager.ActivePlayer.buttonNotif[(int)eButtonNotifs.GuideBookAchievements] = 1;

            SetTab(SubScreenGuideBook.eGuideTabs.Achievements);
        }
    }

    void ButtonTab3() {
        if (curTab != eGuideTabs.KeyItems) {

            SaveManager.ActivePlayer.buttonNotif[(int)eButtonNotifs.GuideBookKeyItems] = 1;

            SetTab(SubScreenGuideBook.eGuideTabs.KeyItems);
        }
    }

    void ButtonTab4() {
        if (curTab != eGuideTabs.Bonuses) {

            SaveManager.ActivePlayer.buttonNotif[(int)eButtonNotifs.GuideBookBonuses] = 1;

            SetTab(SubScreenGuideBook.eGuideTabs.Bonuses);
        }
    }
    #endregion

    #region ENTRY / EXIT
    /// <summary>
    /// SetTab already calls CheckTabButtonNotifs at its end, so the second call only repeats that
    /// refresh.
    /// </summary>
    public override void Init(Context ctx = null) {
        base.Init(ctx);

        SetTab(curTab);
        CheckTabButtonNotifs();

        StartCoroutine(Sequence());
    }

    /// <summary>
    /// Fades the container in over 0.1s while it widens from zero width and rises from 1000 units
    /// below, both over 0.25s. The closing wait has nothing after it.
    /// </summary>
    IEnumerator Sequence() {


        StartCoroutine(TinyUtils.Fade(container, 0, 1, 0.1f));
        StartCoroutine(TinyUtils.Scale(container.transform, new Vector3(0, 1, 1), new Vector3(1, 1, 1), 0.25f, AnimCurves.Instance.animCurves[(int)eAnimCurves.ExpoOut]));
        StartCoroutine(TinyUtils.Move(container.transform, new Vector3(0, -1000, 0), new Vector3(0, 0, 0), 0.25f, AnimCurves.Instance.animCurves[(int)eAnimCurves.ExpoOut]));

        yield return new WaitForSeconds(0.45f);
    }

    /// <summary>
    /// Reverses the opening animation. Exit runs after the 0.25s scale and move finish.
    /// </summary>
    IEnumerator SequenceEnd() {

        StartCoroutine(TinyUtils.Fade(container, 1, 0, 0.1f, null, false, 0.15f));
        StartCoroutine(TinyUtils.Scale(container.transform, new Vector3(1, 1, 1), new Vector3(0, 1, 1), 0.25f, AnimCurves.Instance.animCurves[2]));
        StartCoroutine(TinyUtils.Move(container.transform, new Vector3(0, 0, 0), new Vector3(0, -1000, 0), 0.25f, AnimCurves.Instance.animCurves[2]));

        yield return new WaitForSeconds(0.25f);

        Exit();
    }
    #endregion

    /// <summary>
    /// A tab flashes while its TweenAlpha is enabled, which happens while its notification flag is
    /// 0 (not yet opened). Once the flag is 1, the alpha is forced to 1 so a stopped tween cannot
    /// leave the tab half faded.
    /// </summary>
    public void CheckTabButtonNotifs() {

        buttonTabs[(int)eGuideTabs.Stats].GetComponentInChildren<TweenAlpha>().enabled = (SaveManager.ActivePlayer.buttonNotif[(int)eButtonNotifs.GuideBookStats] == 0);
        if (SaveManager.ActivePlayer.buttonNotif[(int)eButtonNotifs.GuideBookStats] == 1) {
            buttonTabs[(int)eGuideTabs.Stats].GetComponentInChildren<TweenAlpha>().value = 1.0f;
        }

        // Achievements also keeps flashing after being opened whenever
        // AchievementData.ReadyToCollect() is above 0. In that case the alpha is set to 1, but the
        // tween keeps running.
        buttonTabs[(int)eGuideTabs.Achievements].GetComponentInChildren<TweenAlpha>().enabled = (SaveManager.ActivePlayer.buttonNotif[(int)eButtonNotifs.GuideBookAchievements] == 0 || AchievementData.ReadyToCollect() > 0);
        if (SaveManager.ActivePlayer.buttonNotif[(int)eButtonNotifs.GuideBookAchievements] == 1) {
            buttonTabs[(int)eGuideTabs.Achievements].GetComponentInChildren<TweenAlpha>().value = 1.0f;
        }

        buttonTabs[(int)eGuideTabs.KeyItems].GetComponentInChildren<TweenAlpha>().enabled = (SaveManager.ActivePlayer.buttonNotif[(int)eButtonNotifs.GuideBookKeyItems] == 0);
        if (SaveManager.ActivePlayer.buttonNotif[(int)eButtonNotifs.GuideBookKeyItems] == 1) {
            buttonTabs[(int)eGuideTabs.KeyItems].GetComponentInChildren<TweenAlpha>().value = 1.0f;
        }

        
        buttonTabs[(int)eGuideTabs.Bonuses].GetComponentInChildren<TweenAlpha>().enabled = (SaveManager.ActivePlayer.buttonNotif[(int)eButtonNotifs.GuideBookBonuses] == 0);
        if (SaveManager.ActivePlayer.buttonNotif[(int)eButtonNotifs.GuideBookBonuses] == 1) {
            buttonTabs[(int)eGuideTabs.Bonuses].GetComponentInChildren<TweenAlpha>().value = 1.0f;
        }
    }


    /// <summary>
    /// From page 99 this jumps to the tab's last real page; for example, on Tips 99 goes to 4. From
    /// any other page it steps back one.
    /// </summary>
    void ButtonL() {
        if (CurPage > 0) {
            CurPage = (curPage < tabPageCounts[(int)curTab]) ? curPage-1 : tabPageCounts[(int)curTab] - 1;
        }
    }
    void ButtonR() {

        // Pressing right on the last page counts up; more than 10 such presses on the Tips tab,
        // the only one with a page 99, opens it.
        if (CurPage < tabPageCounts[(int)curTab]-1) {
            CurPage++;
        } else {
            easterEggCounter++;
        }

        // Setting CurPage to 99 runs SetPageCR, which sets the counter back to zero.
        if (easterEggCounter > 10 && curTab == eGuideTabs.Tips) {
            CurPage = 99;

            print("THERE'S NOTHING THERE!");
        }
    }

    void SetPage(int page) {
        StartCoroutine(SetPageCR(page));
    }

    /// <summary>
    /// Shows only the chosen tab's container and gives only its bookmark the active sprite.
    /// </summary>
    public void SetTab(eGuideTabs tab) {


        curTab = tab;

        for (int i = 0; i < (int)eGuideTabs.COUNT; i++) {
            containerPages[i].gameObject.SetActive(tab == (eGuideTabs)i);

            string spriteName = (tab == (eGuideTabs)i) ? "smithGuide_bookmark_active" : "smithGuide_bookmark_inactive";
            buttonTabs[i].SetButtonSprite(spriteName);
        }

        // curPage is zeroed before the setter runs. That makes the setter exit page 0 of the new
        // tab and record lastPage as 0, so SetPageCR sees no page change and only fades page 0 in.
        curPage = 0;
        CurPage = 0;

        // Page 99 is outside the hiding loop in SetPageCR, so it is hidden here whenever a tab is
        // entered.
        if (containerPages[(int)curTab].transform.Find("containerPage99") != null) {
            containerPages[(int)curTab].transform.Find("containerPage99").GetComponent<UIWidget>().alpha = 0;
        }

        CheckTabButtonNotifs();
    }

    /// <summary>
    /// Runs in one frame; the fades it starts continue on their own.
    /// </summary>
    IEnumerator SetPageCR(int page) {

        easterEggCounter = 0;

        // The left button is hidden on page 0. On the last real page the right button is only
        // faded to 0.01 alpha and stays active, since ButtonR counts presses made there. On page
        // 99 it is deactivated.
        buttonPageL.gameObject.SetActive((page != 0));
        buttonPageR.GetComponent<UISprite>().alpha = (page < tabPageCounts[(int)curTab]-1) ? 1.0f : 0.01f;
        buttonPageR.gameObject.SetActive((CurPage < tabPageCounts[(int)curTab]));

        // Shows the page index plus 1 over the count, for example page 2 of Tips shows 3/5. Page
        // 99 shows Secret, and the label is hidden on one-page tabs.
        labelPage.text = CurPage < tabPageCounts[(int)curTab] ? (CurPage + 1).ToString() + "/" + (tabPageCounts[(int)curTab]).ToString() : "Secret";
        labelPage.gameObject.SetActive(tabPageCounts[(int)curTab] > 1);


        //Hide the rest of the Pages
        for (int i = 0; i < tabPageCounts[(int)curTab]; i++) {

            Transform lastFind = containerPages[(int)curTab].transform.Find("containerPage" + i.ToString());

            if (lastFind != null) {
                if (i != lastPage || i != CurPage) {
                    lastFind.GetComponent<UIWidget>().alpha = 0;
                }
            }
        }


        // The outgoing page fades out over 0.25s while the new page fades in over the same time.
        if (lastPage != CurPage) {
            UIWidget lastContainerPage = containerPages[(int)curTab].transform.Find("containerPage" + lastPage.ToString()).GetComponent<UIWidget>();
            StartCoroutine(TinyUtils.Fade(lastContainerPage, 1, 0, 0.25f, AnimCurves.Instance.animCurves[(int)eAnimCurves.CurveLinear]));
        }

        UIWidget newPage = containerPages[(int)curTab].transform.Find("containerPage" + page.ToString()).GetComponent<UIWidget>();

        StartCoroutine(TinyUtils.Fade(newPage, 0, 1, 0.25f, AnimCurves.Instance.animCurves[(int)eAnimCurves.CurveLinear]));

        // Init runs after the fade has started, and only on pages that have a CmpGuidePage.
        if (containerPages[(int)curTab].transform.Find("containerPage" + page.ToString()) != null && containerPages[(int)curTab].transform.Find("containerPage" + page.ToString()).GetComponent<CmpGuidePage>() != null) {
            containerPages[(int)curTab].transform.Find("containerPage" + page.ToString()).GetComponent<CmpGuidePage>().Init();
        }

        UIManager.Instance.ScreenStart.UpdateUI();

        CheckTabButtonNotifs();

        yield return null;
    }
}
