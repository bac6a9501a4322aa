/*
 * A panel with three daily tasks that slides up from below, with a header countdown to the next
 * daily task that is rewritten every frame. Awake attaches a CmpDailyTask to each child CmpTask0
 * to CmpTask2 and wires the close button to Exit. UpdateUI re-initialises each task and shows the
 * completed banner when DailyTaskData.IsCompleted is true. Init plays a sound, refreshes through
 * UpdateUI, and then animates the container into place.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SubScreenDailyTask : GameSubScreen
{

    //Vars
    Transform anchorBottom;
    UIWidget container;
    UIWidget containerBonus;
    UIWidget containerHeader;
    UIWidget containerCompleted;

    UILabel labelTimeLeft;

    /// <summary>
    /// The array length of 3 sets how many children named CmpTask0, CmpTask1 and so on Awake looks
    /// up. A missing child makes Find return null and the access throws.
    /// </summary>
    CmpDailyTask[] cmpDailyTasks = new CmpDailyTask[3];

    //Methods
	public override void Awake(){
        base.Awake();

        anchorBottom = transform.Find("anchorBottom");
        container = anchorBottom.transform.Find("container").GetComponent<UIWidget>();
        containerBonus = container.transform.Find("containerBonus").GetComponent<UIWidget>();
        containerHeader = container.transform.Find("containerHeader").GetComponent<UIWidget>();
        containerCompleted = container.transform.Find("containerCompleted").GetComponent<UIWidget>();

        labelTimeLeft = containerHeader.transform.Find("labelTime").GetComponent<UILabel>();

        container.transform.Find("buttonClose").GetComponent<ButtonNGUI>().ClickCallback = Exit;

        for (int i = 0; i < cmpDailyTasks.Length; i++)
        {
            cmpDailyTasks[i] = container.transform.Find("CmpTask" + i).gameObject.AddComponent<CmpDailyTask>();
            cmpDailyTasks[i].Init(i);

        }

    }
    void Update()
    {
        // Casting to int drops the fraction, so 3725.9 seconds becomes 3725 before it is
        // formatted.
        int seconds = (int)DailyTaskData.TimeTillNextDailyTask.TotalSeconds;
        labelTimeLeft.text = TinyUtils.GetTimeRemainingString(seconds);
    }
	public override void Init(Context ctx = null){
        base.Init(ctx);
        StartCoroutine(Sequence());
	}
    public override void UpdateUI()
    {
        base.UpdateUI();

        for (int i = 0; i < cmpDailyTasks.Length; i++)
        {
            cmpDailyTasks[i].Init(i);

        }
        containerCompleted.gameObject.SetActive(DailyTaskData.IsCompleted());
    }
    private void Reset()
    {
        // Places the container at the same offset the slide in Sequence starts from, so it is not
        // drawn at its final position before the move begins.
        container.transform.localPosition = new Vector3(0, -730, 0);
    }
    IEnumerator Sequence()
    {
        SoundManager.Instance.Play2DSound(eSFX.Fax_Machine);
        UpdateUI();
        Reset();

        StartCoroutine(TinyUtils.Move(container.transform, new Vector3(0, -730, 0), new Vector3(0, 0, 0), 1f, AnimCurves.Instance.animCurves[8]));

        yield return new WaitForSeconds(0.5f);


    }
}
