/*
 * Shows one achievement as a list row and lets the player claim it. Awake finds the child widgets
 * and points the collect button at Collect. Init stores the definition and fills the row through
 * Refresh. Collect claims the reward, redraws the row and the achievements page, then plays a
 * reward effect and a short pulse.
 */
using UnityEngine;

/// <summary>
/// One row of the achievement list: name, description, progress and reward. buttonCollect shows
/// once the achievement is complete and pays its reward.
/// </summary>
public class CmpAchievement : MonoBehaviour
{
    public AchievementDef achieveDef;
    public ButtonNGUI buttonCollect;
    public UICenterOnClick centerChild;

    private UILabel labelName;
    private UILabel labelDesc;
    private UILabel labelProgress;
    private UILabel labelReward;
    private UISprite spriteFill;
    private UISprite spriteCurrency;
    private UISprite spriteCheck;

    void Awake()
    {
        labelName = transform.Find("labelName").GetComponent<UILabel>();
        labelDesc = transform.Find("labelDesc").GetComponent<UILabel>();
        labelProgress = transform.Find("labelProgress").GetComponent<UILabel>();
        labelReward = transform.Find("labelReward").GetComponent<UILabel>();
        spriteFill = transform.Find("spriteFill").GetComponent<UISprite>();
        // The currency sprite sits inside the reward label, as in CmpDailyTask.
        spriteCurrency = labelReward.GetComponentInChildren<UISprite>();
        spriteCheck = transform.Find("spriteCheck").GetComponent<UISprite>();
        // Awake replaces whatever was set on the public buttonCollect and centerChild fields with
        // the children it finds.
        buttonCollect = transform.Find("buttonCollect").GetComponent<ButtonNGUI>();
        centerChild = GetComponentInChildren<UICenterOnClick>();

        buttonCollect.ClickCallback = Collect;
    }

    public void Init(AchievementDef _def)
    {
        achieveDef = _def;
        Refresh();
    }

    public void Refresh()
    {
        // progress holds {done, needed}; both are cut to whole numbers for the label, so 7.6 of 10
        // shows 7/10.
        float[] progress = achieveDef.GetProgress();
        labelName.text = achieveDef.name.ToUpper();
        labelDesc.text = achieveDef.CanCollect ? "Ready to Collect!" : achieveDef.desc;
        labelProgress.text = (int)progress[0] + "/" + (int)progress[1];
        // The division runs only when the goal is above zero. For example, 12 of 10 gives 1.2,
        // which is clamped to a full bar, and a goal of 0 leaves the bar empty.
        spriteFill.fillAmount = progress[1] > 0 ? Mathf.Clamp(progress[0] / progress[1], 0f, 1f) : 0;
        labelReward.text = "+" + achieveDef.rewardAmount;
        spriteCurrency.spriteName = "icon_" + achieveDef.rewardType.ToString().ToLower();
        // Once collected the checkmark replaces the reward.
        labelReward.gameObject.SetActive(!achieveDef.IsCollected);
        spriteCheck.gameObject.SetActive(achieveDef.IsCollected);
        buttonCollect.gameObject.SetActive(achieveDef.CanCollect);
    }

    void Collect()
    {
        // Checked again here, so a click acts only while the achievement can be collected.
        if (achieveDef.CanCollect)
        {
            achieveDef.Collect();
            Refresh();
            // Updates the page's collected count.
            if (CmpGuidePageAchievements0.Instance != null)
                CmpGuidePageAchievements0.Instance.RefreshItems();
            GameManager.Instance.CreateFX(eFX.CollectReward, Input.mousePosition, eSpace.UI);
            StartCoroutine(TinyUtils.Scale(transform, new Vector3(1f, 1f, 1f), new Vector3(1.1f, 1.1f, 1.1f), 0.1f));
            StartCoroutine(TinyUtils.Scale(transform, new Vector3(1.1f, 1.1f, 1.1f), new Vector3(1f, 1f, 1f), 0.1f, null, false, 0.1f));
        }
    }
}
