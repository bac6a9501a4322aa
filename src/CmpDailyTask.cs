/*
 * Drives one daily-task row. Awake finds the child widgets by name and routes the collect button
 * to Collect. Init picks the task definition for one of the active player's three task slots, and
 * Refresh redraws the row from that definition. A null def makes the row read as finished, and
 * Collect clears def after paying out so the next Refresh shows that state. Init must run after
 * Awake, because Refresh uses the cached widgets.
 */
using UnityEngine;

public class CmpDailyTask : MonoBehaviour
{
    private UILabel labelDesc;
    private UILabel labelReward;
    private UISprite spriteIcon;
    private UISprite spriteCurrency;
    private UISprite spriteCheckmark;
    private ButtonNGUI buttonCollect;

    private DailyTaskDef def;
    private int index;

    void Awake()
    {
        buttonCollect = transform.Find("buttonCollect").GetComponent<ButtonNGUI>();
        labelDesc = transform.Find("labelDesc").GetComponent<UILabel>();
        labelReward = transform.Find("labelReward").GetComponent<UILabel>();
        spriteIcon = transform.Find("spriteIcon").GetComponent<UISprite>();
        // The currency sprite is a child of the reward label, so hiding the label also hides the
        // currency icon.
        spriteCurrency = labelReward.GetComponentInChildren<UISprite>();
        spriteCheckmark = transform.Find("spriteCheck").GetComponentInChildren<UISprite>();

        buttonCollect.ClickCallback = Collect;
    }
    public void Init(int _index)
    {
        index = _index;

        // Only slots 0 to 2 are read. Any other index, or a slot holding -1, leaves def unchanged,
        // which is null on a fresh row, so the row shows as completed.
        if (index >= 0 && index <= 2)
        {
            int taskID = SaveManager.ActivePlayer.dailyTaskIDs[index];
            if (taskID != -1)
                def = DailyTaskData.GetDefByID(SaveManager.ActivePlayer.dailyTaskIDs[index]);
        }

        Refresh();
    }
    public void Refresh()
    {
        // The reward label and the checkmark are never shown together: a def whose GetIndex is -1
        // shows the checkmark, any other def shows the reward, and a null def shows neither.
        labelReward.gameObject.SetActive(def != null && def.GetIndex() != -1);
        spriteCheckmark.gameObject.SetActive(def != null && def.GetIndex() == -1);

        if (def != null)
        {
            labelDesc.text = def.desc;
            // When the task can't be collected yet, the [value] token becomes GetNeeded wrapped in
            // an NGUI colour tag, and [-] closes the tag. For example, needed 5 gives
            // "[colour]5[-]".
            labelDesc.text = def.CanCollect ? "Ready to Collect!" : labelDesc.text.Replace("[value]", "[" + C.UIColors[(int)eUIColors.textColor3] + "]" + def.GetNeeded() + "[-]");
            labelReward.text = "+" + def.GetRewardAmount();
            // The icon switches to done once GetNeeded is zero or below.
            spriteIcon.spriteName = def.GetNeeded() > 0 ? "icon_dailytask_notdone" : "icon_button_done";
            // The currency sprite name comes from the lower-cased reward type, so each reward type
            // needs a matching icon_<type> sprite.
            spriteCurrency.spriteName = "icon_" + def.GetRewardType().ToString().ToLower();
            buttonCollect.gameObject.SetActive(def.CanCollect);
        }
        else
        {
            labelDesc.text = "Task Completed!";
            buttonCollect.gameObject.SetActive(false);
        }
    }

    void Collect()
    {
        if (def.CanCollect)
        {
            // Reward is keyed by the slot index set in Init, not by the def.
            DailyTaskData.Reward(index);
            UIManager.Instance.SubScreens[(int)eSubscreen.DailyTask].UpdateUI();
            // Clearing def before Refresh shows the completed text and hides the collect button,
            // so the row can't be collected twice.
            def = null;
            Refresh();
            GameManager.Instance.CreateFX(eFX.CollectReward, Input.mousePosition, eSpace.UI);
            // The first tween grows the row to 1.1 in 0.1 s and the second brings it back to 1.
            // The second call also takes a trailing 0.1, the first tween's length.
            StartCoroutine(TinyUtils.Scale(transform, new Vector3(1f, 1f, 1f), new Vector3(1.1f, 1.1f, 1.1f), 0.1f));
            StartCoroutine(TinyUtils.Scale(transform, new Vector3(1.1f, 1.1f, 1.1f), new Vector3(1f, 1f, 1f), 0.1f, null, false, 0.1f));
        }
    }
}
