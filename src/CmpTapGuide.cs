/*
 * Runs a scripted tutorial. A squire slides in with a speech bubble while a finger pointer under
 * the main object points at a button, and each tap or timeout advances one step. Init reads the
 * guide type from its single parameter, loads that type's texts and step count, and aims the
 * pointer at a start screen tab; InTransitionCR then brings everything in. Each accepted tap runs
 * OnCenterClickCR, which increments curStep and, per guide type, hides the squire, switches
 * subscreen or tab, shows the next text and re-aims the pointer, or calls Exit. canClick gates
 * taps, the finger's visibility and the auto-advance timer.
 */
using UnityEngine;
using System.Collections;

public class CmpTapGuide : GameCmp
{
    /// <summary>
    /// Seconds a step may sit untouched before it advances by itself; CanClick restores curSkipTime
    /// to this value whenever taps are enabled.
    /// </summary>
    private float skipTime = 7.0f;
    private float curSkipTime = 7.0f;
    TapGuideType guideType;
    private GameObject main;
    private GameObject mainBG;
    private GameObject secondary;
    private SpriteRenderer spriteFinger;
    /// <summary>
    /// Read and set only in the default branch of OnCenterClickCR, and cleared by Exit.
    /// </summary>
    private bool isExiting = false;
    private ButtonNGUI centerButton;

    /// <summary>
    /// Pointer path: the main object moves from startPosition to finalPosition, and each step
    /// rewrites finalPosition to the button it points at.
    /// </summary>
    private Vector3 startPosition;
    private Vector3 finalPosition;

    private Transform squireT;
    private UIWidget spriteBubble;
    private UILabel labelDesc;
    private TypewriterEffect typeEffect;
    /// <summary>
    /// Off-screen park position shared by the squire and the pointer, computed once in Awake.
    /// </summary>
    private Vector3 squireHiddenPos;

    /// <summary>
    /// steps is the per-type count set in Init. curStep starts at 1 for the intro text, and the
    /// types branch on curStep == 2, curStep == 3 or curStep &gt; steps.
    /// </summary>
    private int steps;
    private int curStep;
    private bool canClick;
    private string[] stepDescriptions;

    public override void Awake()
    {
        base.Awake();

        //Get Main Components
        main = transform.Find("main").gameObject;
        mainBG = main.transform.Find("mainBG").gameObject;
        spriteFinger = main.transform.Find("spriteTapR").GetComponent<SpriteRenderer>();
        centerButton = main.transform.Find("centerButton").GetComponent<ButtonNGUI>();

        secondary = transform.Find("secondary").gameObject;
        squireT = transform.Find("squire");
        labelDesc = squireT.Find("labelDesc").GetComponent<UILabel>();
        typeEffect = labelDesc.transform.GetComponent<TypewriterEffect>();
        spriteBubble = squireT.Find("spriteBubble").GetComponent<UIWidget>();

        //Functionality
        centerButton.ClickCallback = OnCenterClick;

        // One unit left of UIManager.minX at the UI root's height; the two-argument constructor
        // leaves z at 0.
        squireHiddenPos = new Vector3(UIManager.minX - 1f, UIManager.Instance.UIRoot.transform.position.y);
    }

    public override void Init(object[] parms)
    {
        //Setup
        main.SetActive(true);
        // Visibility and positions are reset before base.Init, so a reused instance starts with
        // the squire and pointer parked off screen and the secondary object hidden.
        secondary.SetActive(false);
        mainBG.SetActive(true);
        squireT.transform.position = squireHiddenPos;
        main.transform.position = squireHiddenPos;

        base.Init(parms);

        //Get Params
        if (parms != null && parms.Length == 1)
        {
            // guideType is assigned only when the single parameter is a TapGuideType; otherwise it
            // keeps its previous value, and the switch below still runs for that value.
            if (parms[0].GetType() == typeof(TapGuideType))
            {
                guideType = (TapGuideType)parms[0];
            }
        }
        else
        {
            Debug.Log("[CmpTapGuide] -- Wrong amount of params passed into it or parms == null.");
            startPosition = UIManager.Instance.UIRoot.transform.position;
            finalPosition = UIManager.Instance.UIRoot.transform.position;
        }

        //Set the Position
        curStep = 1;
        // Every tab position below is read from the start screen at Screens[0], indexed by its
        // eButtonsMain value. Step 1 is the intro text placed in labelDesc, and the first tap
        // raises curStep to 2.
        ScreenStart screenStart = UIManager.Instance.Screens[0] as ScreenStart;
        Vector3 tabPosition = Vector3.zero;
        switch (guideType)
        {
            case TapGuideType.Achievement:

                stepDescriptions = new string[]
                {"Heya Boss! You just completed your first Achievement! Congratulations! Let's go check it out!",
                "Tap on this tab here and it'll bring you straight to the list of Achievements!",
                "Each Achievement you complete can be redeemed for Gems! Make sure to check back often!"};

                tabPosition = screenStart.buttonsMain[(int)ScreenStart.eButtonsMain.Guide].transform.position;
                startPosition = UIManager.Instance.UIRoot.transform.position;
                finalPosition = tabPosition;
                labelDesc.text = stepDescriptions[0];
                // Steps 2 and 3 each get their own branch, so the achievement is collected on the
                // third tap, when curStep reaches 4.
                steps = 3;

                break;
            case TapGuideType.SmithBonus:

                stepDescriptions = new string[]
                {"Heya Boss! You just earned your first Smith Bonus! Let's go check it out!",
                "Tapping this tab will open up the Bonus page.",
                "Here it is Boss! All of your Bonuses in one handy place."};

                tabPosition = screenStart.buttonsMain[(int)ScreenStart.eButtonsMain.Guide].transform.position;
                startPosition = UIManager.Instance.UIRoot.transform.position;
                labelDesc.text = stepDescriptions[0];
                finalPosition = tabPosition;
                // Two steps for three texts: on the second tap curStep exceeds steps, and the
                // third text is shown in a squire popup instead of the bubble.
                steps = 2;

                break;
            case TapGuideType.FirstSmithAquired:
                stepDescriptions = new string[]
                {"Well now, would you look at that! You just collected your first New Smith!",
                "There's a lot of New Smiths to be found, Boss! Gotta collect them all!"};

                tabPosition = screenStart.buttonsMain[(int)ScreenStart.eButtonsMain.Smiths].transform.position;
                startPosition = UIManager.Instance.UIRoot.transform.position;
                labelDesc.text = stepDescriptions[0];
                finalPosition = tabPosition;
                steps = 2;

                break;
            case TapGuideType.FirstRelicUnlocked:
                stepDescriptions = new string[]{"Tap this button here to view your collection of Relics, Boss!",
                "You can upgrade and equip your Relics here! Here's the new Relic you just found!"};

                tabPosition = screenStart.buttonsMain[(int)ScreenStart.eButtonsMain.Relics].transform.position;
                startPosition = UIManager.Instance.UIRoot.transform.position;
                labelDesc.text = stepDescriptions[0];
                finalPosition = tabPosition;
                steps = 2;

                break;
            case TapGuideType.UnlockedFaxMachine:

                stepDescriptions = new string[]{"Tap this button here to view your Daily Tasks, Boss!",
                "Every day you will receive three new tasks, be sure to come back to collect your reward!"};

                tabPosition = screenStart.buttonsMain[(int)ScreenStart.eButtonsMain.Daily].transform.position;
                startPosition = UIManager.Instance.UIRoot.transform.position;
                labelDesc.text = stepDescriptions[0];
                finalPosition = tabPosition;
                steps = 2;

                break;
            case TapGuideType.UnlockedGoldShop:

                stepDescriptions = new string[]
                {"Tap this button here to view the Gold Shop, Boss!",
                "This is where you can convert the gems you have into gold, or buy chests and boosts!",
                "Here Boss, the first chest is on the house!"};

                tabPosition = screenStart.buttonsMain[(int)ScreenStart.eButtonsMain.Shop].transform.position;
                startPosition = UIManager.Instance.UIRoot.transform.position;
                labelDesc.text = stepDescriptions[0];
                finalPosition = tabPosition;
                // The count is 3, but OnCenterClickCR calls Exit on the first tap for this type
                // and shows the later texts in popups.
                steps = 3;

                break;
            // COUNT changes nothing, so startPosition and finalPosition keep their earlier values.
            case TapGuideType.COUNT:
                break;
            default:
                startPosition = UIManager.Instance.UIRoot.transform.position;
                finalPosition = UIManager.Instance.UIRoot.transform.position;
                break;
        }

        StartCoroutine(InTransitionCR());
    }

    void Update()
    {
        // The finger is visible only while a tap would be accepted.
        spriteFinger.gameObject.SetActive(canClick);

        if (canClick == true)
        {
            curSkipTime -= Time.deltaTime;

            // With skipTime 7, a step left untouched for 7 seconds advances as if the center
            // button were tapped. The timer is reset first, and OnCenterClickCR clears canClick
            // before its first yield, so the step fires once.
            if (curSkipTime <= 0)
            {
                curSkipTime = skipTime;
                OnCenterClick();
            }
        }
    }

    public override void Exit()
    {
        base.Exit();
        isExiting = false;
    }

    /// <summary>
    /// Each stage is yielded on, so the squire finishes sliding in before the bubble grows. Taps
    /// stay disabled until the pointer's move to finalPosition completes and a further half second
    /// passes.
    /// </summary>
    private IEnumerator InTransitionCR()
    {
        //Start
        canClick = false;

        yield return StartCoroutine(SquireTransCR(1));
        yield return StartCoroutine(SpriteBubbleCR(1));

        yield return new WaitForSeconds(0.5f);

        yield return StartCoroutine(TinyUtils.MoveInWorld(main.transform, startPosition, finalPosition, 0.15f, AnimCurves.Instance.animCurves[(int)eAnimCurves.ExpoOut]));

        yield return new WaitForSeconds(0.5f);

        canClick = true;
    }

    /// <summary>
    /// dir 1 grows the bubble and then shows the text; dir -1 fades both and shrinks the bubble;
    /// any other value does nothing.
    /// </summary>
    private IEnumerator SpriteBubbleCR(int dir)
    {
        if (dir == 1)
        {
            //Fade In
            StartCoroutine(TinyUtils.Fade(spriteBubble, 0f, 1f, 0.1f));

            float cur = 0f;
            float time = 0.15f;
            while (cur < time)
            {
                cur += Time.deltaTime;
                // Width follows the ExpoOut curve scaled to 166 at a fixed height of 38, so the
                // bubble opens over 0.15 seconds.
                int value = Mathf.RoundToInt(AnimCurves.Instance.animCurves[(int)eAnimCurves.ExpoOut].Evaluate(cur / time) * 166);
                spriteBubble.SetDimensions(value, 38);
                yield return null;
            }

            // The typewriter restarts only after the bubble is full width, so the text types into
            // an open bubble.
            typeEffect.ResetToBeginning();
            labelDesc.alpha = 1f;
        }
        else if (dir == -1)
        {
            //Fade Out
            StartCoroutine(TinyUtils.Fade(spriteBubble, 1f, 0f, 0.1f));
            StartCoroutine(TinyUtils.Fade(labelDesc, 1f, 0f, 0.1f));

            float time = 0.15f;
            // Runs the same curve backwards from the end, shrinking the width over 0.15 seconds.
            float cur = time;
            while (cur > 0f)
            {
                cur -= Time.deltaTime;
                int value = Mathf.RoundToInt(AnimCurves.Instance.animCurves[(int)eAnimCurves.ExpoOut].Evaluate(cur / time) * 166);
                spriteBubble.SetDimensions(value, 38);
                yield return null;
            }
        }
    }

    private IEnumerator SquireTransCR(int dir)
    {
        if (dir == 1)
        {
            // Text and bubble are hidden and the bubble is narrowed to 10 before the slide,
            // because SpriteBubbleCR(1) fades the bubble in from zero starting from this state.
            labelDesc.alpha = 0f;
            spriteBubble.alpha = 0f;
            spriteBubble.SetDimensions(10, 38);
            SoundManager.Instance.Play2DSound(eSFX.Swoosh, 0.75f, 1f, 0f, 0, 0f);
            yield return StartCoroutine(TinyUtils.MoveInWorld(squireT, squireHiddenPos, UIManager.Instance.UIRoot.transform.position, 0.25f, AnimCurves.Instance.animCurves[(int)eAnimCurves.ExpoOut]));
        }
        else if (dir == -1)
        {
            SoundManager.Instance.Play2DSound(eSFX.Swoosh, 0.75f, 1f, 0f, 0, 0f);
            // The reverse slide from the UI root back to the parked position, with the same sound
            // and 0.25 second duration.
            yield return StartCoroutine(TinyUtils.MoveInWorld(squireT, UIManager.Instance.UIRoot.transform.position, squireHiddenPos, 0.25f, AnimCurves.Instance.animCurves[(int)eAnimCurves.ExpoOut]));
        }
    }

    private IEnumerator AchievementEndCR()
    {
        //Move Squire Back to Edge of the screen
        Vector3 bottomHiddenPos = new Vector3(squireHiddenPos.x, UIManager.minY + 0.5f);
        // The squire leaves from wherever it stands toward the left edge, half a unit above minY,
        // the row it entered along in the third achievement step; Exit is called when it arrives.
        Vector3 finalSquirePos = new Vector3(UIManager.Instance.UIRoot.transform.position.x, UIManager.minY + 0.5f);
        yield return StartCoroutine(TinyUtils.MoveInWorld(squireT, squireT.transform.position, bottomHiddenPos, 0.25f, AnimCurves.Instance.animCurves[(int)eAnimCurves.ExpoOut]));

        Exit();
    }

    private IEnumerator OutTransitionCR()
    {
        yield return StartCoroutine(SpriteBubbleCR(-1));
        yield return StartCoroutine(SquireTransCR(-1));
        // The pointer jumps back to the parked position without animation; each later step that
        // points again places it before moving it.
        main.transform.position = squireHiddenPos;
    }

    public void OnCenterClick()
    {
        // Taps outside an accepted window are dropped rather than queued.
        if (canClick == true)
        {
            StartCoroutine(OnCenterClickCR());
        }
    }

    public void CanClick(bool on)
    {
        canClick = on;

        if (on == true)
        {
            // Enabling taps restarts the countdown, so each step gets the full skipTime.
            curSkipTime = skipTime;
        }
    }

    private IEnumerator OnCenterClickCR()
    {
        // Incremented before branching, so the first accepted tap is handled as step 2.
        curStep += 1;

        // Taps stay off for the whole transition; each branch re-enables them only once the
        // pointer has reached its next target.
        CanClick(false);

        switch (guideType)
        {
            case TapGuideType.Achievement:

                // Step 2 swaps the squire out, opens the guide book subscreen and brings the
                // squire back with the tab text. It then points at the Achievements tab button,
                // starting again from the UI root position.
                if (curStep == 2)
                {
                    //Out
                    yield return StartCoroutine(OutTransitionCR());

                    //New Text
                    labelDesc.text = stepDescriptions[1];

                    //Switch to Guide Subscreen, which pops up with an animation by default
                    UIManager.Instance.SetSubscreen(eSubscreen.GuideBook);

                    //Squire In
                    yield return StartCoroutine(SquireTransCR(1));

                    //Text In
                    yield return StartCoroutine(SpriteBubbleCR(1));

                    yield return new WaitForSeconds(1.0f);

                    //Move The Tap Indicator
                    main.transform.position = startPosition;
                    // The subscreen is looked up by its eSubscreen index after SetSubscreen, and
                    // its tab button gives the pointer's new target.
                    SubScreenGuideBook subScreen = (UIManager.Instance.SubScreens[(int)eSubscreen.GuideBook]) as SubScreenGuideBook;
                    finalPosition = subScreen.buttonTabs[(int)SubScreenGuideBook.eGuideTabs.Achievements].transform.position;
                    yield return StartCoroutine(TinyUtils.MoveInWorld(main.transform, startPosition, finalPosition, 0.15f, AnimCurves.Instance.animCurves[(int)eAnimCurves.ExpoOut]));
                    CanClick(true);
                }
                else if (curStep == 3)
                {
                    //Out
                    yield return StartCoroutine(OutTransitionCR());

                    //Switch to the achievements tab
                    SubScreenGuideBook subScreen = (UIManager.Instance.SubScreens[(int)eSubscreen.GuideBook]) as SubScreenGuideBook;
                    // Step 3 opens the Achievements tab and initializes its page before the squire
                    // returns.
                    subScreen.SetTab(SubScreenGuideBook.eGuideTabs.Achievements);
                    CmpGuidePageAchievements0.Instance.Init();

                    //Set Squire Text
                    labelDesc.text = stepDescriptions[2];
                    // The same reset SquireTransCR(1) performs, done inline because this entrance
                    // follows a different path.
                    labelDesc.alpha = 0f;
                    spriteBubble.alpha = 0f;
                    spriteBubble.SetDimensions(10, 38);

                    //Squire In
                    SoundManager.Instance.Play2DSound(eSFX.Swoosh, 0.75f, 1f, 0f, 0, 0f);
                    
                    //Move Squire From The Top
                    Vector3 bottomHiddenPos = new Vector3(squireHiddenPos.x, UIManager.minY + 0.5f);
                    // The squire slides from the parked x to the UI root's x along a line half a
                    // unit above UIManager.minY; the resting point also becomes the pointer's
                    // start.
                    Vector3 finalSquirePos = new Vector3(UIManager.Instance.UIRoot.transform.position.x, UIManager.minY + 0.5f);
                    yield return StartCoroutine(TinyUtils.MoveInWorld(squireT, bottomHiddenPos, finalSquirePos, 0.25f, AnimCurves.Instance.animCurves[(int)eAnimCurves.ExpoOut]));

                    //Text In
                    yield return StartCoroutine(SpriteBubbleCR(1));

                    //Pause For a Second
                    yield return new WaitForSeconds(1.0f);
                    
                    //Find The Completed The Top Achievement - Scroll To This
                    CmpGuidePageAchievements0.GetAFinishedAchievementAndScrollToIt();
                    CmpAchievement scrolledItem = CmpGuidePageAchievements0.ScrolledToItem;
                    // With no finished achievement to scroll to, Exit is called here and the
                    // collect step never runs.
                    if (scrolledItem == null)
                    {
                        Exit();
                        yield break;
                    }

                    //Point At The Scrolled CmpAchievement's CmpAchievementCollect Element
                    yield return new WaitForSeconds(1.0f);
                    // The pointer starts at the squire's resting point and moves to that
                    // achievement's collect button.
                    main.transform.position = finalSquirePos;
                    finalPosition = scrolledItem.buttonCollect.transform.position;
                    yield return StartCoroutine(TinyUtils.MoveInWorld(main.transform, finalSquirePos,finalPosition, 0.15f, AnimCurves.Instance.animCurves[(int)eAnimCurves.ExpoOut]));

                    // Once taps are re-enabled, the next tap makes curStep 4, above steps. That
                    // invokes the collect button's ClickCallback directly on the ScrolledToItem
                    // found here and starts AchievementEndCR without waiting on it.
                    CanClick(true);
                }
                else if (curStep > steps)
                {
                    //Collect the Achievement
                    CmpGuidePageAchievements0.ScrolledToItem.buttonCollect.ClickCallback();

                    //Squire Moves Back
                    StartCoroutine(AchievementEndCR());
                }

                break;
            case TapGuideType.SmithBonus:

                // Same entrance as the achievement guide, but the pointer goes to the Bonuses tab.
                if (curStep == 2)
                {
                    //Out
                    yield return StartCoroutine(OutTransitionCR());

                    //New Text
                    labelDesc.text = stepDescriptions[1];

                    //Switch to Guide Subscreen, which pops up with an animation by default
                    UIManager.Instance.SetSubscreen(eSubscreen.GuideBook);

                    //Squire In
                    yield return StartCoroutine(SquireTransCR(1));

                    //Text In
                    yield return StartCoroutine(SpriteBubbleCR(1));

                    yield return new WaitForSeconds(1.0f);

                    //Move The Tap Indicator
                    main.transform.position = startPosition;
                    SubScreenGuideBook subScreen = (UIManager.Instance.SubScreens[(int)eSubscreen.GuideBook]) as SubScreenGuideBook;
                    finalPosition = subScreen.buttonTabs[(int)SubScreenGuideBook.eGuideTabs.Bonuses].transform.position;
                    yield return StartCoroutine(TinyUtils.MoveInWorld(main.transform, startPosition, finalPosition, 0.15f, AnimCurves.Instance.animCurves[(int)eAnimCurves.ExpoOut]));
                    CanClick(true);
                }
                else if (curStep > steps)
                {
                    //Out
                    yield return StartCoroutine(OutTransitionCR());

                    //Switch to the bonuses tab
                    SubScreenGuideBook subScreen = (UIManager.Instance.SubScreens[(int)eSubscreen.GuideBook]) as SubScreenGuideBook;
                    // On the second tap curStep is 3, above steps 2, so the bonuses tab opens.
                    subScreen.SetTab(SubScreenGuideBook.eGuideTabs.Bonuses);

                    // Exit runs before the popup is requested, so the closing text appears in a
                    // squire popup after this guide has exited.
                    Exit();

                    //Show the last text in a Squire popup
                    UIManager.Instance.SetPopup(ePopups.Squire, new object[] { stepDescriptions[2] });
                }

                break;
            case TapGuideType.FirstSmithAquired:

                if (curStep == 2)
                {
                    //Out
                    yield return StartCoroutine(OutTransitionCR());

                    //New Text
                    labelDesc.text = stepDescriptions[1];

                    //Switch to  Smiths subscreen, which pops up with an animation by default
                    UIManager.Instance.SetSubscreen(eSubscreen.Smiths);

                    //Squire In
                    yield return StartCoroutine(SquireTransCR(1));

                    //Text In
                    yield return StartCoroutine(SpriteBubbleCR(1));

                    //GET SMITH HERE
                    System.Collections.Generic.List<CmpSmith> smithComponents = SubScreenSmiths.cmpSmiths;
                    CmpSmith smithCmp = null;
                    // Picks the first listed smith whose smithySeen is true, meaning it has a
                    // level and its save entry is still 0, and clicks it so SubScreenSmiths
                    // selects it.
                    for (int i = 0; i < smithComponents.Count; i += 1)
                    {
                        CmpSmith cur = smithComponents[i];
                        if (cur.smithySeen == true)
                        {
                            smithCmp = cur;
                            cur.Click();
                            break;
                        }
                    }

                    // No such smith leaves nothing to point at, so Exit is called.
                    if (smithCmp == null)
                    {
                        Exit();
                        yield break;
                    }

                    yield return new WaitForSeconds(1.0f);

                    //Move The Tap Indicator
                    main.transform.position = squireT.position;
                    finalPosition = smithCmp.transform.position + Vector3.down * 0.10f;
                    // After SquireTransCR(1) the squire rests at the UI root position, which Init
                    // also stored as startPosition, so the snap above and the move's start are the
                    // same point. The target is 0.10 world units below the smith slot.
                    yield return StartCoroutine(TinyUtils.MoveInWorld(main.transform, startPosition, finalPosition, 0.15f, AnimCurves.Instance.animCurves[(int)eAnimCurves.ExpoOut]));
                    CanClick(true);
                }
                else if (curStep > steps)
                {
                    //Out
                    yield return StartCoroutine(OutTransitionCR());
                    // The final tap needs no further setup: the squire leaves and Exit is called.
                    Exit();
                }

                break;
            case TapGuideType.FirstRelicUnlocked:

                if (curStep == 2)
                {
                    //Out
                    yield return StartCoroutine(OutTransitionCR());

                    //New Text
                    labelDesc.text = stepDescriptions[1];

                    //Switch to  Relics subscreen, which pops up with an animation by default
                    UIManager.Instance.SetSubscreen(eSubscreen.Relics);

                    //Squire In
                    yield return StartCoroutine(SquireTransCR(1));

                    //Text In
                    yield return StartCoroutine(SpriteBubbleCR(1));

                    //GET RELIC SLOT AND SETUP CORRECT RELIC!
                    //Slot + Relic Def
                    SubScreenRelics relicSubScreen = (UIManager.Instance.SubScreens[(int)eSubscreen.Relics]) as SubScreenRelics;

                    // No relic selected means nothing to point at, so the guide ends.
                    if (GameManager.Instance.relicIngotDefSelected == null)
                    {
                        Exit();
                        yield break;
                    }

                    // Each slot type selects the matching slot on the relic subscreen; Background
                    // leaves SelectedSlot as it was.
                    switch (GameManager.Instance.relicIngotDefSelected.slotType)
                    {
                        case eRelicSlots.Floor:
                            relicSubScreen.SelectedSlot = eRelicSlots.Floor;
                            break;
                        case eRelicSlots.Ceiling:
                            relicSubScreen.SelectedSlot = eRelicSlots.Ceiling;
                            break;
                        case eRelicSlots.Wall:
                            relicSubScreen.SelectedSlot = eRelicSlots.Wall;
                            break;
                        case eRelicSlots.Shelf:
                            relicSubScreen.SelectedSlot = eRelicSlots.Shelf;
                            break;
                        case eRelicSlots.Assistant:
                            relicSubScreen.SelectedSlot = eRelicSlots.Assistant;
                            break;
                        case eRelicSlots.Background:
                            break;
                    }
                    relicSubScreen.SelectedRelic = GameManager.Instance.relicIngotDefSelected;

                    yield return new WaitForSeconds(1.0f);

                    //Move The Tap Indicator
                    main.transform.position = squireT.position;
                    // The target is read from the static selectedRelicCmp after the relic has been
                    // assigned, 0.10 units below it.
                    finalPosition = SubScreenRelics.selectedRelicCmp.transform.position + Vector3.down * 0.10f;
                    yield return StartCoroutine(TinyUtils.MoveInWorld(main.transform, startPosition, finalPosition, 0.15f, AnimCurves.Instance.animCurves[(int)eAnimCurves.ExpoOut]));
                    CanClick(true);
                }
                else if (curStep > steps)
                {
                    //Out
                    yield return StartCoroutine(OutTransitionCR());
                    Exit();
                }

                break;
            case TapGuideType.UnlockedFaxMachine:

                if (curStep == 2)
                {
                    //Out
                    yield return StartCoroutine(OutTransitionCR());

                    //Switch Subscreen
                    UIManager.Instance.SetSubscreen(eSubscreen.DailyTask);

                    // The pointer is hidden because the rest of this guide is a popup; the second
                    // text goes there, and Exit follows after one tap.
                    main.SetActive(false);

                    //Tell Me About The Daily Tasks
                    UIManager.Instance.SetPopup(ePopups.Squire, new object[] { stepDescriptions[1] });
                    Exit();
                }


                break;
            case TapGuideType.UnlockedGoldShop:

                if (curStep == 2)
                {
                    //Out
                    yield return StartCoroutine(OutTransitionCR());

                    main.SetActive(false);

                    //Switch Subscreen
                    GameSubScreen subScreen = UIManager.Instance.SetSubscreen(eSubscreen.Shop);

                    //Tell Me About The Shop
                    UIManager.Instance.SetPopup(ePopups.Squire, new object[] { stepDescriptions[1] });

                    //Wait for the Shop Subscreen to Close
                    while (subScreen.gameObject.activeSelf == true)
                    {
                        // Polls once per frame until the shop subscreen's object is deactivated;
                        // the guide stays active meanwhile with taps disabled.
                        yield return null;
                    }

                    // The third text's popup is given a callback that then opens the chest popup,
                    // passing SquireChest and true.
                    UIManager.Instance.SetPopup(ePopups.Squire, new object[] { stepDescriptions[2] }, false, delegate () {
                        UIManager.Instance.SetPopup(ePopups.OpenChest, new object[] { eStoreItemTypes.SquireChest, true });
                    });
                }


                // This sits outside the step check, so for this type every accepted tap calls
                // Exit; when curStep is 2, that happens after the shop has closed.
                Exit();

                break;
            default:

                // Covers types without a case of their own, including COUNT. Exit is called at
                // most once, and only when GetPlayerInputted reports input.
                if (isExiting == false && GameManager.Instance.GetPlayerInputted() == true)
                {
                    isExiting = true;
                    Exit();
                }

                break;
        }
    }
}
