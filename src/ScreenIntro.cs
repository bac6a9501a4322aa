/*
 * Plays a scripted, timed intro cutscene and then hands over to the start screen. Awake caches the
 * UI widgets and the intro background's characters, rope, book and dust. Init clears the per-run
 * state and starts Sequence, which calls Reset and then drives the scene through a chain of
 * coroutines (Boy, Girl, Messages, Squire, Ceiling, GetBook) built from fixed waits, animator
 * states and Speech calls. Update counts taps to reveal a skip button. Both that button and the
 * end of Sequence go through EndSequence, which places the gameplay characters and switches
 * screens, and Sequence only ends after the reward popup's close callback sets sequenceFinished.
 */
using System.Collections;
using UnityEngine;

public class ScreenIntro : GameScreen
{
    /// <summary>
    /// Order matters: each value's name is appended to "containerSpeech" to find its bubble in
    /// Awake, and its int value indexes the three speech arrays, so the four values match the array
    /// length of 4.
    /// </summary>
    private enum eIntroChar
    {
        Boy,
        Girl,
        Squire,
        Ceiling
    }

    /// <summary>
    /// Seconds accumulated by Update; zeroed in Init.
    /// </summary>
    private float timer;
    /// <summary>
    /// Latches once the skip fade starts, so the fade is triggered only once per run.
    /// </summary>
    private bool skipShown;

    /// <summary>
    /// Parallel arrays indexed by eIntroChar; slot i in all three belongs to the same speaker.
    /// </summary>
    private UIWidget[] containerSpeech = new UIWidget[4];
    private UILabel[] labelSpeech = new UILabel[4];
    private TypewriterEffect[] effect = new TypewriterEffect[4];

    private UIWidget anchorBottomRight;
    private Transform anchorBottom;
    private UIWidget containerSkip;
    private UIWidget containerMessage;
    private UIWidget containerJebMessage;
    private UIWidget containerKidsMessage;
    private UIWidget containerKids;
    private UIWidget containerJeb;
    private UISprite spriteDim;
    private ButtonNGUI buttonSkip;

    private GameObject BG_Intro;

    private GameObject CharBoy;
    private GameObject CharGirl;
    private GameObject CharSquire;

    private GameObject Rope;
    private GameObject Book;

    private Animator AnimBoy;
    private Animator AnimGirl;
    private Animator AnimSquire;

    private AnimatedSprite spritePhone;

    private AnimatedSprite spriteRope;
    private AnimatedSprite spriteDust;

    /// <summary>
    /// Frames with player input counted by Update; at least two are needed before the skip button
    /// can appear.
    /// </summary>
    private int tapCount = 0;
    /// <summary>
    /// Set only by the reward popup's close callback in GetBook; Sequence waits on it before
    /// ending.
    /// </summary>
    private bool sequenceFinished = false;

    public override void Awake()
    {
        base.Awake();

        // Lookups go by child name; a renamed or missing child makes Find return null, so the
        // chained GetComponent call throws here.
        anchorBottomRight = transform.Find("anchorBottomRight").GetComponent<UIWidget>();
        anchorBottom = transform.Find("anchorBottom");

        for (int i = 0; i < containerSpeech.Length; ++i)
        {
            // Builds names such as containerSpeechBoy from the enum value, so each speaker's
            // bubble object must be named after its eIntroChar member.
            containerSpeech[i] = transform.Find("containerSpeech" + ((eIntroChar)i).ToString()).GetComponent<UIWidget>();
            labelSpeech[i] = containerSpeech[i].GetComponentInChildren<UILabel>();
            effect[i] = labelSpeech[i].GetComponent<TypewriterEffect>();
        }

        containerSkip = anchorBottomRight.transform.Find("containerSkip").GetComponent<UIWidget>();
        containerMessage = anchorBottom.transform.Find("containerMessages").GetComponent<UIWidget>();
        containerJebMessage = containerMessage.transform.Find("containerJebMessage").GetComponent<UIWidget>();
        containerKidsMessage = containerMessage.transform.Find("containerKidsMessage").GetComponent<UIWidget>();
        containerJeb = containerMessage.transform.Find("containerJeb").GetComponent<UIWidget>();
        containerKids = containerMessage.transform.Find("containerKids").GetComponent<UIWidget>();
        spriteDim = transform.Find("spriteDim").GetComponent<UISprite>();

        buttonSkip = containerSkip.GetComponentInChildren<ButtonNGUI>();
        // The skip button ends the scene through EndSequence without waiting for the running
        // coroutines.
        buttonSkip.ClickCallback = ButtonSkip;

        // The intro actors live under the intro background held by GameManager, not under this
        // screen's transform.
        BG_Intro = GameManager.Instance.Backgrounds[(int)eBackgrounds.Intro].gameObject;

        CharBoy = BG_Intro.transform.Find("intro_boy").gameObject;
        AnimBoy = CharBoy.GetComponentInChildren<Animator>();

        CharGirl = BG_Intro.transform.Find("intro_girl").gameObject;
        AnimGirl = CharGirl.GetComponentInChildren<Animator>();

        CharSquire = BG_Intro.transform.Find("intro_squire").gameObject;
        AnimSquire = CharSquire.GetComponentInChildren<Animator>();
        
        spritePhone = CharBoy.transform.Find("spritePhone").GetComponent<AnimatedSprite>();


        Rope = BG_Intro.transform.Find("rope").gameObject;
        Book = BG_Intro.transform.Find("book").gameObject;

        spriteRope = Rope.GetComponentInChildren<AnimatedSprite>();
        spriteDust = BG_Intro.transform.Find("dust").GetComponentInChildren<AnimatedSprite>();

		// Android gets its own phone-frame sprite for the message panel.
		string frameName = Application.platform == RuntimePlatform.Android ? "frame_phone_android" : "frame_phone";
		containerMessage.transform.Find("spriteBG").GetComponent<UISprite>().spriteName = frameName;
		
        // Kept hidden until Reset turns it on at the start of Sequence.
        BG_Intro.SetActive(false);
    }

    public override void Init()
    {
        base.Init();

        // Cleared on each Init so no flag, timer or tap count carries over from an earlier run.
        sequenceFinished = false;

        timer = 0f;
        tapCount = 0;
        skipShown = false;

        // Music is lowered under the dialogue; Sequence ramps it back up after GetBook.
        SoundManager.Instance.MusicVolume = 0.25f;

        StartCoroutine(Sequence());
    }

    void Update()
    {
        timer += Time.deltaTime;

        // Each frame with input adds one, so the frame that can show the skip button is itself
        // counted.
        if (GameManager.Instance.GetPlayerInputted())
        {
            ++tapCount;
        }

        // Example: a tap at 1 s makes tapCount 1 and fails the timer test; a tap at 3.5 s makes it
        // 2 with timer above 3, so the skip button fades in over .25 s. A single late tap is not
        // enough.
        if (timer > 3f && tapCount > 1 &&  GameManager.Instance.GetPlayerInputted() && skipShown == false)
        {
            skipShown = true;
            StartCoroutine(TinyUtils.Fade(containerSkip, 0f, 1f, .25f));
        }
    }

    /// <summary>
    /// Puts every piece of the scene into its opening state; Sequence calls it first.
    /// </summary>
    private void Reset()
    {
        BG_Intro.SetActive(true);

        spritePhone.gameObject.SetActive(false);

        // The gameplay characters are parked far off at x = -5000 during the intro so they don't
        // show alongside the intro actors; EndSequence brings them back.
        GameManager.Instance.Controller.Characters[0].transform.localPosition = new Vector3(-5000, -50, -50);
        GameManager.Instance.Controller.Characters[1].transform.localPosition = new Vector3(-5000, -50, -50);

        for (int i = 0; i < containerSpeech.Length; ++i)
        {
            containerSpeech[i].alpha = 0f;
        }

        containerMessage.alpha = 0f;
        containerMessage.transform.localPosition = new Vector3(0, -900, 0);
        containerJebMessage.alpha = 0f;
        containerKidsMessage.alpha = 0f;
        containerKids.alpha = 0f;
        containerJeb.alpha = 0f;
        containerSkip.alpha = 0f;

        // Initial placement before the walk-in tweens in Boy and Girl, which pass their own start
        // points.
        CharBoy.transform.localPosition = new Vector3(-13, -2, 0);
        CharGirl.transform.localPosition = new Vector3(13, -2, 0);
        CharSquire.transform.localPosition = new Vector3(0, 8, 0);

        CharBoy.SetActive(true);
        CharGirl.SetActive(true);
        // The squire stays hidden until Squire activates it for the rappel.
        CharSquire.SetActive(false);

        Rope.SetActive(false);
        Book.SetActive(false);

        spriteDust.gameObject.SetActive(false);
    }

    /// <summary>
    /// Shows or clears one speaker's bubble. Non-empty text sets the bubble's alpha to 1, plays the
    /// talk state and the chatter sound; null or empty text hides the bubble and returns the
    /// character to idle. Ceiling has no animator case, so for it only the bubble, text and
    /// typewriter change.
    /// </summary>
    private void Speech(eIntroChar myChar, string text = "")
    {
        string animString = string.Empty;
        float destAlpha = string.IsNullOrEmpty(text) ? 0 : 1;

        switch (myChar)
        {
            case eIntroChar.Boy:
                animString = string.IsNullOrEmpty(text) ? "intro_boy_idle" : "intro_boy_talk";
                AnimBoy.Play(animString);
                break;
            case eIntroChar.Girl:
                animString = string.IsNullOrEmpty(text) ? "intro_girl_idle" : "intro_girl_talk";
                AnimGirl.Play(animString);
                break;
            case eIntroChar.Squire:
                animString = string.IsNullOrEmpty(text) ? "intro_squire_idle" : "intro_squire_talk";
                AnimSquire.Play(animString);
                break;
        }

        if (!string.IsNullOrEmpty(text))
        {
            SoundManager.Instance.Play2DSound(eSFX.DialogChatter);
        }

        // Indexing by the enum's int value relies on the arrays being filled in enum order in
        // Awake; resetting the typewriter restarts the reveal for the new text.
        containerSpeech[(int)myChar].alpha = destAlpha;
        labelSpeech[(int)myChar].text = text;
        effect[(int)myChar].ResetToBeginning();
    }

    /// <summary>
    /// Master timeline. Boy and Girl are started without being awaited, so the fixed waits here set
    /// the timing: Messages starts 1 + 3 + 1.5 + 8.5 = 14 s after Reset. The later steps are
    /// yielded and run strictly one after another.
    /// </summary>
    private IEnumerator Sequence()
    {
        Reset();
        yield return new WaitForSeconds(1f);

        StartCoroutine(Boy());

        yield return new WaitForSeconds(3f);

        // Fades the dim overlay from 0.75 to 0 over 1.5 s, and the next wait matches that
        // duration.
        StartCoroutine(TinyUtils.Fade(spriteDim, 0.75f, 0f, 1.5f));

        yield return new WaitForSeconds(1.5f);

        StartCoroutine(Girl());

        yield return new WaitForSeconds(8.5f);

        yield return StartCoroutine(Messages());

        yield return StartCoroutine(Squire());

        yield return StartCoroutine(Ceiling());

        yield return StartCoroutine(GetBook());

        // Hands values from .25 to 1 to a callback that sets MusicVolume, undoing the lowering
        // from Init.
        StartCoroutine(TinyUtils.IncrementNumber(.25f, 1f, (x) => { SoundManager.Instance.MusicVolume = x; }, 1f));

        // Polls every frame until the reward popup's close callback in GetBook sets the flag.
        while(sequenceFinished == false)
        {
            yield return null;
        }

        yield return new WaitForSeconds(0.1f);
        EndSequence();
        yield return null;
    }

    /// <summary>
    /// The rope drops first, and the squire follows 1.6 s later along it. He lands with dust,
    /// trades lines with the girl, and then climbs back up with the rope.
    /// </summary>
    private IEnumerator Squire()
    {
        CharSquire.SetActive(true);

        Rope.SetActive(true);
        AnimSquire.Play("intro_squire_rappel");

        StartCoroutine(TinyUtils.Move(Rope.transform, new Vector3(0, 7, 0), new Vector3(0f, -1, 0), 0.75f));

        yield return new WaitForSeconds(0.6f);

        Rope.GetComponentInChildren<AnimatedSprite>().Play();

        yield return new WaitForSeconds(1f);


        // Uses the square-root curve for the fall; the 1 s wait below matches the 1 s move, so the
        // landing sound and dust fire as he arrives.
        StartCoroutine(TinyUtils.Move(CharSquire.transform, new Vector3(-0.8f, 7, 0), new Vector3(-0.8f, -1, 0), 1f, AnimCurves.Instance.animCurves[(int)eAnimCurves.CurveSqrt]));
        SoundManager.Instance.Play2DSound(eSFX.Squire_Falls);

        yield return new WaitForSeconds(1f);

        SoundManager.Instance.Play2DSound(eSFX.Squire_Land);
        spriteDust.gameObject.SetActive(true);
        spriteDust.Play();
        // Drawn at sorting order 10 while standing in the room and dropped back to 7 before
        // climbing out.
        CharSquire.GetComponentInChildren<SpriteRenderer>().sortingOrder = 10;

        AnimSquire.Play("intro_squire_idle");
        yield return new WaitForSeconds(0.5f);
        Speech(eIntroChar.Squire, "Hello, kids!");
        yield return new WaitForSeconds(1.5f);
        Speech(eIntroChar.Squire);
        yield return new WaitForSeconds(0.5f);

        Speech(eIntroChar.Girl, "Um, you do know there's a door, right?");
        yield return new WaitForSeconds(2f);
        Speech(eIntroChar.Girl);
        yield return new WaitForSeconds(0.5f);

        Speech(eIntroChar.Squire, "Doors are for squares!");
        yield return new WaitForSeconds(1f);
        Speech(eIntroChar.Squire);
        yield return new WaitForSeconds(0.5f);

        Speech(eIntroChar.Squire, "I'm the Squire and I'm here to help!");
        yield return new WaitForSeconds(2f);
        Speech(eIntroChar.Squire);
        yield return new WaitForSeconds(0.5f);

        Speech(eIntroChar.Squire, "Let's get smithing!");
        yield return new WaitForSeconds(1.5f);
        Speech(eIntroChar.Squire);
        yield return new WaitForSeconds(0.5f);

        CharSquire.GetComponentInChildren<SpriteRenderer>().sortingOrder = 7;
        Rope.GetComponentInChildren<AnimatedSprite>().Play(0f, 0, true);
        yield return new WaitForSeconds(0.5f);

        AnimSquire.Play("intro_squire_rappel");
        // Squire and rope climb together over 1 s; the 1.25 s wait lets both finish before Ceiling
        // starts.
        StartCoroutine(TinyUtils.Move(CharSquire.transform, new Vector3(-0.8f, 0, 0), new Vector3(-0.8f, 7, 0), 1f));
        StartCoroutine(TinyUtils.Move(Rope.transform, new Vector3(0f, 0.0f, 0), new Vector3(0f, 7, 0), 1f));

        yield return new WaitForSeconds(1.25f);
    }

    /// <summary>
    /// Uses the Ceiling speech slot, which has no character or animator, for the voice from above.
    /// The book drops, and an anvil-hit effect and sound mark its landing after 0.75 s, matching
    /// the move's duration.
    /// </summary>
    private IEnumerator Ceiling()
    {
        Speech(eIntroChar.Ceiling, "Almost forgot, your grandpa left you this!");
        yield return new WaitForSeconds(2f);
        Speech(eIntroChar.Ceiling);

        Book.SetActive(true);
        StartCoroutine(TinyUtils.Move(Book.transform, new Vector3(0, 7, 0), new Vector3(0, -.6f, 0), .75f, animCurve:AnimCurves.Instance.animCurves[(int)eAnimCurves.CurveSqrt]));

        yield return new WaitForSeconds(0.75f);
        GameManager.Instance.CreateFX(eFX.AnvilHit, new Vector2(0, -0.75f));
        SoundManager.Instance.Play2DSound(eSFX.HammerHit);

        yield return new WaitForSeconds(0.75f);
        Speech(eIntroChar.Ceiling, "Decades of smithing knowledge...");
        yield return new WaitForSeconds(1.5f);
        Speech(eIntroChar.Ceiling);
        yield return new WaitForSeconds(0.75f);

        Speech(eIntroChar.Ceiling, "Pages of unparalleled experience...");
        yield return new WaitForSeconds(1.5f);
        Speech(eIntroChar.Ceiling);
        yield return new WaitForSeconds(0.75f);

        Speech(eIntroChar.Ceiling, "...And there's pictures!");
        yield return new WaitForSeconds(1.5f);
        Speech(eIntroChar.Ceiling);
        yield return new WaitForSeconds(0.25f);
    }

    private IEnumerator GetBook()
    {
        SoundManager.Instance.Play2DSound(eSFX.Footsteps);

        AnimBoy.Play("intro_boy_walk");
        // Walks from wherever the kids stand now to x = ±4.1, y = -2. These are the same spots
        // EndSequence gives the gameplay characters, so the handoff lines up.
        StartCoroutine(TinyUtils.Move(CharBoy.transform, CharBoy.transform.localPosition, new Vector3(-4.1f, -2, 0), 1.5f));

        AnimGirl.Play("intro_girl_walk");
        StartCoroutine(TinyUtils.Move(CharGirl.transform, CharGirl.transform.localPosition, new Vector3(4.1f, -2, 0), 1.5f));
        yield return new WaitForSeconds(0.25f);
        Speech(eIntroChar.Ceiling, "See you at the end of the day!");
        yield return new WaitForSeconds(2f);
        AnimBoy.Play("intro_boy_idle");
        AnimGirl.Play("intro_girl_idle");
        yield return new WaitForSeconds(0.25f);
        Speech(eIntroChar.Ceiling);

        yield return new WaitForSeconds(0.75f);
        Book.SetActive(false);


        // The popup's close callback is the only place sequenceFinished becomes true, so Sequence
        // cannot finish until the popup calls it.
        UIManager.Instance.SetPopup(ePopups.Reward, new object[] { 7 }, false, () => { sequenceFinished = true; });
        yield return null;
    }

    /// <summary>
    /// Slides the phone panel up from y = -900, where Reset parked it, to the centre. It then pops
    /// in each avatar and bubble by fading it from 0 while scaling from 1 to 1.1 and back over 0.2
    /// s.
    /// </summary>
    private IEnumerator Messages()
    {
        containerMessage.alpha = 1f;
        StartCoroutine(TinyUtils.Move(containerMessage.transform, new Vector3(0, -900, 0), new Vector3(0, 0, 0), .25f, AnimCurves.Instance.animCurves[(int)eAnimCurves.ExpoOut]));

        yield return new WaitForSeconds(1f);
        StartCoroutine(TinyUtils.Fade(containerJeb, 0f, 1f, 0.1f));
        StartCoroutine(TinyUtils.Scale(containerJeb.transform, new Vector3(1, 1, 1), new Vector3(1.1f, 1.1f, 1.1f), .1f));
        yield return new WaitForSeconds(0.1f);
        StartCoroutine(TinyUtils.Scale(containerJeb.transform, new Vector3(1.1f, 1.1f, 1.1f), new Vector3(1f, 1f, 1f), .1f));
        SoundManager.Instance.Play2DSound(eSFX.Text_Message_Receive);

        yield return new WaitForSeconds(0.25f);

        StartCoroutine(TinyUtils.Fade(containerJebMessage, 0f, 1f, 0.1f));
        StartCoroutine(TinyUtils.Scale(containerJebMessage.transform, new Vector3(1, 1, 1), new Vector3(1.1f, 1.1f, 1.1f), .1f));
        containerJebMessage.GetComponentInChildren<TypewriterEffect>().ResetToBeginning();
        SoundManager.Instance.Play2DSound(eSFX.TypeWriter, 1f, 1f, 0f, 1);
        yield return new WaitForSeconds(0.1f);
        StartCoroutine(TinyUtils.Scale(containerJebMessage.transform, new Vector3(1.1f, 1.1f, 1.1f), new Vector3(1f, 1f, 1f), .1f));

        yield return new WaitForSeconds(4f);
        StartCoroutine(TinyUtils.Fade(containerKids, 0f, 1f, 0.1f));
        StartCoroutine(TinyUtils.Scale(containerKids.transform, new Vector3(1, 1, 1), new Vector3(1.1f, 1.1f, 1.1f), .1f));
        yield return new WaitForSeconds(0.1f);
        StartCoroutine(TinyUtils.Scale(containerKids.transform, new Vector3(1.1f, 1.1f, 1.1f), new Vector3(1f, 1f, 1f), .1f));
        SoundManager.Instance.Play2DSound(eSFX.Text_Message_Send);

        yield return new WaitForSeconds(0.25f);

        StartCoroutine(TinyUtils.Fade(containerKidsMessage, 0f, 1f, 0.1f));
        StartCoroutine(TinyUtils.Scale(containerKidsMessage.transform, new Vector3(1, 1, 1), new Vector3(1.1f, 1.1f, 1.1f), .1f));
        containerKidsMessage.GetComponentInChildren<TypewriterEffect>().ResetToBeginning();
        SoundManager.Instance.Play2DSound(eSFX.TypeWriter, 1f, 1f, 0f, 1);
        yield return new WaitForSeconds(0.1f);
        StartCoroutine(TinyUtils.Scale(containerKidsMessage.transform, new Vector3(1.1f, 1.1f, 1.1f), new Vector3(1f, 1f, 1f), .1f));
        containerKidsMessage.alpha = 1f;

        yield return new WaitForSeconds(4f);
        // Slides the panel back to the parked y = -900 position; the 0.5 s wait covers the .25 s
        // move.
        StartCoroutine(TinyUtils.Move(containerMessage.transform, new Vector3(0, 0, 0), new Vector3(0, -900, 0), .25f, AnimCurves.Instance.animCurves[(int)eAnimCurves.ExpoOut]));

        yield return new WaitForSeconds(0.5f);
        yield return null;
    }

    /// <summary>
    /// Walks in from x = -11 to -5.5 over 2 s, then speaks three lines with pauses, then plays a
    /// phone-ring animation with the phone sprite played twice, one second apart. The whole routine
    /// runs about 14.5 s, so it overlaps the start of Messages, since Sequence does not wait for
    /// it.
    /// </summary>
    private IEnumerator Boy()
    {
        AnimBoy.Play("intro_boy_walk");
        StartCoroutine(TinyUtils.Move(CharBoy.transform, new Vector3(-11, -4, 0), new Vector3(-5.5f, -4, 0), 2f));
        yield return new WaitForSeconds(2f);
        AnimBoy.Play("intro_boy_idle");
        yield return new WaitForSeconds(0.25f);
        Speech(eIntroChar.Boy, "Grandpa Jeb?");
        yield return new WaitForSeconds(1.5f);
        Speech(eIntroChar.Boy );
        yield return new WaitForSeconds(1.5f);

        Speech(eIntroChar.Boy, "Where is he?");
        yield return new WaitForSeconds(1.5f);
        Speech(eIntroChar.Boy);
        yield return new WaitForSeconds(2.5f);

        Speech(eIntroChar.Boy, "That is so Grandpa.");
        yield return new WaitForSeconds(2f);
        Speech(eIntroChar.Boy);
        yield return new WaitForSeconds(0.25f);
        AnimBoy.Play("intro_boy_phoneRing");
        spritePhone.gameObject.SetActive(true);
        spritePhone.Play();
        yield return new WaitForSeconds(1f);
        spritePhone.Play();
        yield return new WaitForSeconds(2f);
        spritePhone.gameObject.SetActive(false);
        AnimBoy.Play("intro_boy_idle");
        yield return null;
    }

    /// <summary>
    /// Mirrors the boy's walk-in from the right side, with footsteps and one line, taking about 4.5
    /// s in all.
    /// </summary>
    private IEnumerator Girl()
    {
        AnimGirl.Play("intro_girl_walk");
        SoundManager.Instance.Play2DSound(eSFX.Footsteps, 0.6f);
        StartCoroutine(TinyUtils.Move(CharGirl.transform, new Vector3(11, -4, 0), new Vector3(5.5f, -4, 0), 2f));
        yield return new WaitForSeconds(2f);
        AnimGirl.Play("intro_girl_idle");
        yield return new WaitForSeconds(0.5f);
        Speech(eIntroChar.Girl, "We got all dressed up for nothing.");
        yield return new WaitForSeconds(2f);
        Speech(eIntroChar.Girl);
        yield return null;
    }


    /// <summary>
    /// Reached both from the end of Sequence and from the skip button. Places the gameplay
    /// characters at the kids' final spots, hides the intro background and switches to the start
    /// screen.
    /// </summary>
    private void EndSequence()
    {
        GameManager.Instance.Controller.Characters[0].transform.localPosition = new Vector3(-4.1f, -2, 0);
        GameManager.Instance.Controller.Characters[1].transform.localPosition = new Vector3(4.1f, -2, 0);

        BG_Intro.SetActive(false);

        UIManager.Instance.SetActiveScreen(eScreens.Start);
    }

    private void ButtonSkip()
    {
        EndSequence();
    }
}
