/*
 * Plays the reveal of a smith awarded from an orb and offers a close button and reroll options.
 * Init reads SmithID, Owned and GoMarket from the context and exits if no definition is found. It
 * then fills the labels and the reroll cost and starts Sequence, a coroutine that animates the
 * capsule, rays, character, badge and title frame by frame before showing the back button. Reset
 * puts every animated element back at its hidden start, so it runs in Awake and again at each
 * Init. Closing or rerolling calls GameManager.AwardSmith again, or leaves the screen when no orbs
 * remain.
 */
using System.Collections;
using UnityEngine;

public class SubScreenAwardSmith : GameSubScreen
{
 private ButtonNGUI buttonClose;

 private UIWidget containerTitle;
 private UIWidget containerSmith;
 private UIWidget containerInfo;
 private UIWidget containerReroll;
 private UIWidget containerBottom;
 private UIWidget containerBottomLeft;
 private UIWidget containerBottomRight;

 private UILabel labelTitle;
 private UILabel labelDesc;
 private UILabel labelSpecial;
 private UILabel labelCost;
 private UILabel labelRolls;
 private UILabel labelNumber;
 private UILabel labelStatus;
 private UISprite spriteIcon;
 private UISprite spriteBadgeIcon;

 /// <summary>
 /// The definition being revealed; when it is null, Init exits at once.
 /// </summary>
 private SmithyDef smith;

 // NGUI items
 private GameObject spriteBadge;
 private MeshRenderer quadBG;
 private AnimatedSprite animRays;
 private AnimatedSprite animCapsuleOpen;
 private AnimatedSprite animCapsuleShake;
 private AnimatedSprite[] animElectricOrb = new AnimatedSprite[2]; // 0 = R, 1 = L

 private AnimatedSprite animBadge;
 private AnimatedSprite animNew;

 private Character character;

 // Reroll related
 private ButtonNGUI buttonRerollAd;
 private ButtonNGUI buttonRerollGem;
 /// <summary>
 /// Comes from the context's GoMarket entry and decides what happens when the screen closes.
 /// </summary>
 private bool goMarket;

 public override void Awake()
 {
  base.Awake();

  containerTitle = this.transform.Find("containerTitle").GetComponent<UIWidget>();
  containerSmith = this.transform.Find("containerSmith").GetComponent<UIWidget>();
  containerInfo = this.transform.Find("containerInfo").GetComponent<UIWidget>();
  containerBottom = this.transform.Find("containerBottom").GetComponent<UIWidget>();
  containerBottomLeft = this.transform.Find("containerBottomLeft").GetComponent<UIWidget>();
  containerBottomRight = this.transform.Find("containerBottomRight").GetComponent<UIWidget>();
  containerReroll = containerBottom.transform.Find("containerReroll").GetComponent<UIWidget>();

  labelTitle = containerTitle.transform.Find("labelTitle").GetComponent<UILabel>();
  labelDesc = containerInfo.transform.Find("labelDesc").GetComponent<UILabel>();
  labelSpecial = containerInfo.transform.Find("labelSpecial").GetComponent<UILabel>();
  labelCost = containerReroll.transform.Find("buttonGems").transform.Find("labelCost").GetComponent<UILabel>();
  labelRolls = containerBottomLeft.transform.Find("labelRolls").GetComponent<UILabel>();
  labelNumber = containerTitle.transform.Find("labelNumber").GetComponent<UILabel>();
  labelStatus = containerTitle.transform.Find("labelStatus").GetComponent<UILabel>();
  spriteIcon = containerSmith.transform.Find("spriteIcon").GetComponent<UISprite>();
  spriteBadgeIcon = containerTitle.transform.Find("spriteBadge").GetComponent<UISprite>();

  buttonRerollAd = containerReroll.transform.Find("buttonWatchAd").GetComponent<ButtonNGUI>();
  buttonRerollAd.ClickCallback = WatchAd;

  buttonRerollGem = containerReroll.transform.Find("buttonGems").GetComponent<ButtonNGUI>();
  buttonRerollGem.ClickCallback = RerollGems;

  buttonClose = containerBottomRight.transform.Find("buttonBack").GetComponent<ButtonNGUI>();
  buttonClose.ClickCallback = ButtonClose;

  containerBottomRight.transform.Find("buttonBack").GetComponent<ButtonNGUI>().ClickCallback = ButtonClose;

  quadBG = containerSmith.transform.Find("quadBG").GetComponent<MeshRenderer>();

  spriteBadge = containerSmith.transform.Find("spriteBadge").gameObject;
  animBadge = spriteBadge.GetComponentInChildren<AnimatedSprite>();
  animNew = containerSmith.transform.Find("spriteNew").GetComponentInChildren<AnimatedSprite>();

  animRays = containerSmith.transform.Find("fx_rays").GetComponent<AnimatedSprite>();
  animCapsuleOpen = containerSmith.transform.Find("fx_capsuleOpen").GetComponent<AnimatedSprite>();
  animCapsuleShake = containerSmith.transform.Find("fx_capsuleShake").GetComponent<AnimatedSprite>();
  animElectricOrb[0] = containerSmith.transform.Find("fx_electricalOrbR").GetComponent<AnimatedSprite>();
  animElectricOrb[1] = containerSmith.transform.Find("fx_electricalOrbL").GetComponent<AnimatedSprite>();
  
  character = containerSmith.transform.Find("Character").GetComponent<Character>();

  // Init UI
  Reset();
 }

 public override void Init(Context ctx = null)
 {
  base.Init(ctx);
  // Reset runs before the context is read, so a screen reused for another award starts from the
  // hidden layout rather than the end state of the last Sequence.
  Reset();

  // With no context, smith stays null and the screen exits below. With a context, the casts need
  // SmithID as an int and Owned and GoMarket as bools.
  smith = ctx != null ? SmithyData.GetDefByID((int)ctx["SmithID"]) : null;
  bool owned = ctx != null ? (bool)ctx["Owned"] : false;
  goMarket = ctx != null ? (bool)ctx["GoMarket"] : false;

  if(smith == null)
  {
   Exit();
   return;
  }


  // The back button stays hidden until the end of Sequence, which turns it back on.
  buttonClose.gameObject.SetActive(false);
  
  labelStatus.text = owned ? "... AGAIN." : "UNLOCKED!";
  labelDesc.text = smith.desc;
  labelSpecial.text = smith.special;

  // With fewer gems than RerollSmithCost, the cost turns red and the gem button is inactive;
  // RerollGems checks the balance again on click.
  bool hasGems = GameManager.Instance.HasResources(eResources.Gems, C.Settings.RerollSmithCost);
  labelCost.text = C.Settings.RerollSmithCost.ToString();
  labelCost.color = hasGems ? Color.white : Color.red;
  buttonRerollGem.Active = hasGems;

  // With smith.Num 7 and GetCounts()[1] of 40, this reads "#7/40".
  labelNumber.text = "#" + smith.Num + "/" + SmithyData.GetCounts()[1];
  labelSpecial.gameObject.SetActive(smith.hasSpecial);
  spriteIcon.spriteName = "smithIcon_" + smith.id;
  labelRolls.text = "x" + GameManager.Instance.SmithOrbCount;
  // A new smith shows its description panel, and an owned one shows the reroll options instead.
  containerInfo.gameObject.SetActive(!owned);

  containerReroll.gameObject.SetActive(owned);
  // The ad reroll is offered only while today's watched count is below RerollSmithAdMaxPerDay.
  buttonRerollAd.gameObject.SetActive(GameManager.Instance.watchedAdSmithRerollCount < C.Settings.RerollSmithAdMaxPerDay);
  // With the ad button shown, the gem button sits beside it at x 170; otherwise it is centred at x
  // 0.
  buttonRerollGem.transform.localPosition = buttonRerollAd.gameObject.activeSelf ? new Vector3(170, 103, 0) : new Vector3(0, 103, 0);

  ServerManager.ReportMetric(eMetrics.AwardSmithRerollStart, 1); // analytic

  StartCoroutine(Sequence(owned));
 }

 /// <summary>
 /// Hides all effects, the character and the title, and sets the start values that Sequence
 /// animates from. The capsule starts at (-600, 226), the status anchor at 1050 (40 + 1000), and
 /// the number anchors at -1200 and -800 (-200 and 200, each minus 1000).
 /// </summary>
 private void Reset()
 {
  animNew.gameObject.SetActive(false);
  animRays.gameObject.SetActive(false);
  animCapsuleOpen.gameObject.SetActive(false);
  animCapsuleShake.gameObject.SetActive(false);
  character.gameObject.SetActive(false);
  containerTitle.gameObject.SetActive(false);
  spriteBadge.SetActive(false);
  animElectricOrb[0].gameObject.SetActive(false);
  animElectricOrb[1].gameObject.SetActive(false);
  animBadge.gameObject.SetActive(false);
  character.gameObject.GetComponentInChildren<SortOnLayer>().enabled = false;

  // Prepare position!
  containerInfo.bottomAnchor.absolute = -10;
  // The reroll panel starts 600 below its resting place and slides up to y 0 only for a
  // non-mythical owned smith.
  containerReroll.transform.localPosition = new Vector3(0, -600, 0);
  animCapsuleShake.transform.localPosition = new Vector3(-600, 226, 0);
  labelTitle.transform.localPosition = new Vector3(-240, 50, 0);
  labelStatus.leftAnchor.absolute = 1050;
  labelNumber.leftAnchor.absolute = -1200;
  labelNumber.rightAnchor.absolute = -800;
  // The back-button corner stays transparent until the fade at the end of Sequence.
  containerBottomRight.alpha = 0f;
 }

 /// <summary>
 /// Each while loop adds the frame time to i until it passes time, so the last frame can overshoot
 /// a little. Where a snap to the exact end value follows a loop, it removes that overshoot.
 /// </summary>
 private IEnumerator Sequence(bool wasOwned)
 {
  // A rarity of 2 or more counts as mythical. This switches the capsule sprites, ray tint,
  // background material and title colour, and adds the electric orbs and the badge.
  bool isMythical = (int)smith.rarity >= 2;
  string matName = isMythical ? "matGotSmithRed" : "matGotSmith";
  string tempString = isMythical ? "capsuleShake_smythical" : "capsuleShake";
  animCapsuleShake.SetSprite("fx/sprites/" + tempString);
  tempString = isMythical ? "capsuleOpen_smythical" : "capsuleOpen";
  animCapsuleOpen.SetSprite("fx/sprites/" + tempString);
  tempString = isMythical ? "FFDE58FF" : "FFFFFF";
  animRays.SetColor(tempString);
  spriteBadgeIcon.gameObject.SetActive(isMythical);

  tempString = isMythical ? C.UIColors[(int)eUIColors.textColor2] : C.UIColors[(int)eUIColors.textColor5];
  // NGUI colour markup: [RRGGBB] starts the tint and [-] ends it around the upper-cased name.
  labelTitle.text = "[" + tempString + "]" + smith.name.ToUpper() + "[-] ";

  quadBG.material = Resources.Load<Material>("materials/" + matName);

  // Wait .5s
  yield return new WaitForSeconds(.5F);

  // Intial play + SFX
  animCapsuleShake.gameObject.SetActive(true);
  animCapsuleShake.SetColor(new Color(1f, 1f, 1f, 1f));
  float time = 0.25f;
  float i = 0;
  SoundManager.Instance.Play2DSound(eSFX.Swoosh, 1f, 1f, 0f, 0, 0);
  // Slides the capsule in a straight line from (-600, 226) to the origin over 0.25 s; at i = 0.125
  // it is at (-300, 113).
  while(i < time)
  {
   i += Time.deltaTime;
   float x = -600f + (i / time) * 600f;
   float y = 226f - (i / time) * 226f;
   animCapsuleShake.transform.localPosition = new Vector3(x, y, 0);
   yield return null;
  }
  
  // Snaps exactly to the origin in case the last frame overshot.
  animCapsuleShake.transform.localPosition = Vector3.zero;
  animCapsuleShake.Play();
  SoundManager.Instance.Play2DSound(eSFX.OrbRattle, 1f, 1f, 0f, 0, 0);

  // For mythical smiths, the right orb starts first and the left one 0.1 s later.
  if(isMythical)
  {
   SoundManager.Instance.Play2DSound(eSFX.Success, 1f, 1f, 0f, 0, 0);
   animElectricOrb[0].gameObject.SetActive(true);
   animElectricOrb[0].Play();
   yield return new WaitForSeconds(.1f);
   animElectricOrb[1].gameObject.SetActive(true);
   animElectricOrb[1].Play();
  }

  yield return new WaitForSeconds(.25f);

  // Play open + SFX
  animCapsuleOpen.gameObject.SetActive(true);
  SoundManager.Instance.Play2DSound(eSFX.ChestOpen, 1f, 1f, 0f, 0, 0);
  animCapsuleOpen.Play();

  yield return new WaitForSeconds(.05f);

  // Play rays + SFX
  animRays.gameObject.SetActive(true);
  animRays.Play();

  // A repeat always plays the sad sound, even for a mythical smith; mythical beats the plain cheer
  // only for new smiths.
  if(wasOwned)
  {
   SoundManager.Instance.Play2DSound(eSFX.AwardSmithSad, 1f, 1f, 0f, 0, 0);
  }
  else if(isMythical)
  {
   SoundManager.Instance.Play2DSound(eSFX.AwardSmithRoar, 1f, 1f, 0f, 0, 0);
  }
  else
  {
   SoundManager.Instance.Play2DSound(eSFX.AwardSmithCheer, 1f, 1f, 0f, 0, 0);
  }
  
  yield return new WaitForSeconds(.05f);

  // Play character in

  i = 0;
  time = 0.25f;
  float scaleMax = 125f;

  character.gameObject.SetActive(true);
  character.Init(0, smith.id);
  character.transform.Find("sprite").GetComponent<SpriteRenderer>().sortingOrder = 20;

  // Grows the character linearly from scale 0 toward 125 over 0.25 s, for example about 62.5 at
  // the halfway point.
  while(i < time)
  {
   i += Time.deltaTime;
   float scale = scaleMax * (i / time);
   character.transform.localScale = new Vector3(scale, scale, scale);
   yield return null;
  }

  // Play sparkles (if any)
  if(isMythical)
  {
   // NGUI BADGE
   i = 0;
   time = .1f;
   scaleMax = 200f;
   spriteBadge.SetActive(true);

   while(i < time)
   {
    i += Time.deltaTime;
    // The badge scale is 210 plus up to 200 from the ExpoOut curve, so it ends near 410 if the
    // curve ends at 1.
    float scale = 210f + scaleMax * AnimCurves.Instance.animCurves[(int)eAnimCurves.ExpoOut].Evaluate(i / time);
    spriteBadge.transform.localScale = new Vector3(scale, scale, scale);
    yield return null;
   }
   animBadge.gameObject.SetActive(true);
   animBadge.Play();
  }

  // New?
  if(!wasOwned)
  {
   animNew.gameObject.SetActive(true);
   // Shrinks the NEW tag from 600 to 410.5 over 0.15 s on the square-root curve. It runs as a
   // separate coroutine, so the title slide below plays at the same time.
   StartCoroutine(TinyUtils.Scale(animNew.transform, new Vector3(600f, 600f, 600f), new Vector3(410.5f, 410.5f, 410.5f), .15f, AnimCurves.Instance.animCurves[(int)eAnimCurves.CurveSqrt], false));
  }


  // Title
  i = 0;
  time = 0.25f;
  containerTitle.gameObject.SetActive(true);
  // The title drops from y 50 to -50 while the status and number labels slide in from the sides.
  // At the halfway point the values are y 0, status 540, and number anchors -700 and -300.
  while(i < time)
  {
   i += Time.deltaTime;
   float y = 50f - (i / time) * (100f);
   labelTitle.transform.localPosition = new Vector3(-240, y, 0);
   labelStatus.leftAnchor.absolute = Mathf.RoundToInt(40f + 1000 * (1f - (i / time)));
   labelNumber.leftAnchor.absolute = Mathf.RoundToInt(-200f - 1000 * (1f - (i / time)));
   labelNumber.rightAnchor.absolute = Mathf.RoundToInt(200f - 1000 * (1f - (i / time)));
   yield return null;
  }
  // Snaps every title element to its end value to remove any overshoot from the last frame.
  labelTitle.transform.localPosition = new Vector3(-240, -50f, 0);
  labelStatus.leftAnchor.absolute = Mathf.RoundToInt(40f);
  labelNumber.leftAnchor.absolute = -200;
  labelNumber.rightAnchor.absolute = 200;


  if(!wasOwned)
  {
   i = 0;
   time = 0.25f;
   float finalPos = 500;
   // For a new smith, raises the info panel's bottom anchor toward 500 along the ExpoOut curve,
   // then snaps it to 500.
   while(i < time)
   {
    i += Time.deltaTime;
    int pos = Mathf.RoundToInt(finalPos * AnimCurves.Instance.animCurves[(int)eAnimCurves.ExpoOut].Evaluate(i / time));
    containerInfo.bottomAnchor.absolute = pos;
    yield return null;
   }
   containerInfo.bottomAnchor.absolute = (int)finalPos;
  }
  else
  {
   // For an owned mythical smith, no slide runs, so the reroll panel keeps its Reset position of y
   // -600.
   if(!isMythical)
    StartCoroutine(TinyUtils.Move(containerReroll.transform, new Vector3(0f, -600f, 0), new Vector3(0f, 0, 0), .25f, AnimCurves.Instance.animCurves[(int)eAnimCurves.ExpoOut]));
  }




  yield return new WaitForSeconds(.5F);
  buttonClose.gameObject.SetActive(true);
  // Fades the back-button corner from alpha 0 to 1 over 0.25 s, in step with the button being
  // shown.
  StartCoroutine(TinyUtils.Fade(containerBottomRight, 0f, 1f, 0.25f));
  yield return new WaitForSeconds(.25f);
 }

 private void ButtonClose()
 {
  // While orbs remain, closing starts the next award and passes goMarket on. Only at zero orbs
  // does the screen exit, opening GameOver first when GoMarket was set.
  if(GameManager.Instance.SmithOrbCount > 0)
   GameManager.Instance.AwardSmith(-1, true, goMarket);
  else
  {
   if(goMarket)
    UIManager.Instance.SetSubscreen(eSubscreen.GameOver, null);
   Exit();
  }
 }

 private void WatchAd()
 {
  // Asks whether the video network has an ad ready; if not, shows a dialog with an empty title
  // instead.
  if(AdsManager.IsVideoReady(AdsManager.GetAdNetwork(eAdType.Video)))
   AdsManager.ShowVideoAd(true, WatchedAd, false, eAdNetworks.None);
  else
   UIManager.Instance.SetPopup(ePopups.Dialog, new object[] { string.Empty, "Whoops! No Ads are Available. Please try again later." }, true, null);
 }

 /// <summary>
 /// Runs when the ad finishes. It counts toward the daily cap checked in Init, then shows a thanks
 /// popup whose action starts the reroll.
 /// </summary>
 private void WatchedAd()
 {
  GameManager.Instance.watchedAdSmithRerollCount++;

  ServerManager.ReportMetric(eMetrics.AwardSmithRerollWatchedAd, 1); // analytic

  UIManager.Instance.SetPopup(ePopups.WatchedAd, new object[] { "Thanks for watching, let's re-roll!".ToUpper(), new System.Action(WatchedAdSuccess) }, true, null);
 }

 private void WatchedAdSuccess()
 {
  // Both reroll paths call AwardSmith(-1, false, true), while ButtonClose passes true and goMarket
  // instead.
  GameManager.Instance.AwardSmith(-1, false, true);
 }

 private void RerollGems()
 {
  // Checks the balance again on click because the button state was only set at Init. The gems are
  // deducted before the new award is made.
  if(GameManager.Instance.HasResources(eResources.Gems, C.Settings.RerollSmithCost))
  {
   ServerManager.ReportMetric(eMetrics.AwardSmithRerollPaidGems, 1); // analytic

   GameManager.Instance.ModifyResources(eResources.Gems, -C.Settings.RerollSmithCost, true);
   GameManager.Instance.AwardSmith(-1, false, true);
  }
 }
}
