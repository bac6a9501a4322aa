/*
 * Shows the starter-pack offer for store item 14, listing its contents, its price and the days
 * left before the offer ends. On the first Sequence run for this instance, an animated character
 * first walks in, says two typed-out lines, and walks away before the offer panel slides up. Later
 * runs skip straight to the panel. Buy raises the click shield and starts the store purchase, and
 * close slides the panel down and exits.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SubScreenStarter : GameSubScreen
{

    //Vars
    UIWidget containerOffer;
    UIWidget containerIntro;
    UIWidget containerSpeech;
    UIWidget containerValue;

    Animator animGirl;

    UILabel labelGems;
    UILabel labelIron;
    UILabel labelBlueprints;
    UILabel labelOrbs;
    UILabel labelCost;
    UILabel labelText;
    UILabel labelLeft;

    TypewriterEffect effect;

    /// <summary>
    /// Counts how many times Sequence has run to its end. It stays 0 until the first full run, so
    /// the intro repeats if an earlier run did not finish.
    /// </summary>
    int timesSeen;

    StoreItemDef itemDef;
    //Methods
    public override void Awake(){
        base.Awake();

        containerOffer = transform.Find("containerOffer").GetComponent<UIWidget>();
        containerIntro = transform.Find("containerIntro").GetComponent<UIWidget>();
        containerSpeech = containerIntro.transform.Find("containerBubble").GetComponent<UIWidget>();
        containerValue = containerOffer.transform.Find("containerValue").GetComponent<UIWidget>();

        containerOffer.transform.Find("buttonClose").GetComponent<ButtonNGUI>().ClickCallback = Hide;
        containerOffer.transform.Find("buttonBuy").GetComponent<ButtonNGUI>().ClickCallback = Buy;
        labelGems = containerOffer.transform.Find("containerGems").GetComponentInChildren<UILabel>();
        labelIron = containerOffer.transform.Find("containerIron").GetComponentInChildren<UILabel>();
        labelBlueprints = containerOffer.transform.Find("containerBlueprint").GetComponentInChildren<UILabel>();
        labelOrbs = containerOffer.transform.Find("containerOrbs").GetComponentInChildren<UILabel>();
        labelCost = containerOffer.transform.Find("buttonBuy").GetComponentInChildren<UILabel>();

        animGirl = containerIntro.GetComponentInChildren<Animator>();
        labelText = containerIntro.GetComponentInChildren<UILabel>();
        labelLeft = containerOffer.transform.Find("labelTimeLeft").GetComponent<UILabel>();
        effect = labelText.GetComponent<TypewriterEffect>();
    }
	public override void Init(Context ctx = null){
        base.Init(ctx);
        itemDef = StoreItemData.GetDefByID(14); //ID for starter pack
        Reset();
        StartCoroutine(Sequence());
	}
    private void Buy()
    {
        // Buy leaves the panel open and only starts the purchase behind the click shield.
        UIManager.Instance.SetClickshield(true, "WAITING FOR STORE RESPONSE...");
        UnityServices.BuyProduct(itemDef.bundleID);
    }
    private void Hide()
    {
        StartCoroutine(SequenceEnd());
    }
    private void Reset(){
        // Undoes the flip set during the walk-out, so a later intro starts facing the right way.
        animGirl.GetComponent<SpriteRenderer>().flipX = false;
        animGirl.transform.parent.localPosition = new Vector3(800, -158, 0);
        containerOffer.transform.localPosition = new Vector3(0, -800, 0);

        containerSpeech.alpha = 0;

        containerValue.gameObject.SetActive(false);
        // For example, with StarterEnd 7 and day 3 the label shows "4 DAYS", with the number
        // wrapped in the colour from C.UIColors[2].
        labelLeft.text = "[" + C.UIColors[2] + "]" + (C.Settings.StarterEnd - SaveManager.ActivePlayer.day) + "[-] DAYS";
        labelGems.text = C.Settings.starterPackageDetails[0].ToString();
        labelIron.text = C.Settings.starterPackageDetails[2].ToString();
        // The blueprint label shows the sum of entries 4 and 5 of starterPackageDetails, and the
        // orb label below shows the sum of entries 6 and 7.
        labelBlueprints.text = "x" + (C.Settings.starterPackageDetails[4] + C.Settings.starterPackageDetails[5]);
        labelOrbs.text = "x" + (C.Settings.starterPackageDetails[6] + C.Settings.starterPackageDetails[7]);
        labelCost.text = UnityServices.GetProduct(itemDef.bundleID).localizedPrice;
    }
    IEnumerator Sequence()
    {
        // The intro plays only while timesSeen is 0.
        if (timesSeen == 0)
        {
            containerIntro.gameObject.SetActive(true);
            animGirl.gameObject.SetActive(true);
            animGirl.Play("intro_girl_walk");

            // The 2 s walk-in matches the 2 s wait below, so talking begins once the character
            // reaches x 243.
            StartCoroutine(TinyUtils.Move(animGirl.transform.parent, new Vector3(800, -158, 0), new Vector3(243, -158, 0), 2));
            yield return new WaitForSeconds(2);

            animGirl.Play("intro_girl_talk");
            SoundManager.Instance.Play2DSound(eSFX.DialogChatter);
            labelText.text = "Grandpa sent us a package...";
            // Restarts the typewriter on the new text, so each line types out from its start.
            effect.ResetToBeginning();
            containerSpeech.alpha = 1;
            yield return new WaitForSeconds(2.5f);

            containerSpeech.alpha = 0;
            animGirl.Play("intro_girl_idle");
            yield return new WaitForSeconds(1);

            animGirl.Play("intro_girl_talk");
            labelText.text = "... with a C.O.D on it.\nThat's sooo Grandpa.";
            SoundManager.Instance.Play2DSound(eSFX.DialogChatter);
            effect.ResetToBeginning();
            containerSpeech.alpha = 1;
            yield return new WaitForSeconds(3.5f);

            containerSpeech.alpha = 0;
            animGirl.Play("intro_girl_idle");
            yield return new WaitForSeconds(0.65f);

            // Walks the character back to x 800 over 2 s and deactivates it when the move ends.
            // flipX below turns it to face the way it walks.
            StartCoroutine(TinyUtils.Move(animGirl.transform.parent, new Vector3(243, -158, 0), new Vector3(800, -158, 0), 2, null, false, 0, () => {
                animGirl.gameObject.SetActive(false);
            }));
            animGirl.Play("intro_girl_walk");
            animGirl.GetComponent<SpriteRenderer>().flipX = true;
            // Waits only 1 s of the 2 s walk-out, so the offer panel starts rising while the
            // character is still leaving.
            yield return new WaitForSeconds(1);
        }

        StartCoroutine(TinyUtils.Move(containerOffer.transform, new Vector3(0, -800, 0), new Vector3(0, 0, 0), 0.35f, AnimCurves.Instance.animCurves[(int)eAnimCurves.ExpoOut]));
        yield return new WaitForSeconds(0.5f);

        containerValue.gameObject.SetActive(true);
        // The value badge shrinks from 1.3 to 1 over 0.4 s after the panel has had 0.5 s to
        // arrive.
        StartCoroutine(TinyUtils.Scale(containerValue.transform, new Vector3(1.3f, 1.3f, 1.3f), new Vector3(1f,1f,1f), 0.4f, AnimCurves.Instance.animCurves[(int)eAnimCurves.CurveSqrt]));
        yield return new WaitForSeconds(0.25f);

        timesSeen++;
    }
    IEnumerator SequenceEnd()
    {
        // Exit is called 0.25 s after the 0.35 s slide-down starts.
        StartCoroutine(TinyUtils.Move(containerOffer.transform, new Vector3(0, 0, 0), new Vector3(0, -800, 0), 0.35f, AnimCurves.Instance.animCurves[2]));
        yield return new WaitForSeconds(0.25f);
        Exit();
    }
}
