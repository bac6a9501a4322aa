/*
 * Lists every secret. Found secrets show their enum member name in one color; the others show ???
 * in another color, with "not found" beside them. Init builds parallel newline-separated name and
 * status strings, so the two labels' rows line up. The found count comes from TinyUtils.GetSum
 * over secretsFound. The panel slides up on open and slides back down before Exit when closed.
 */
using UnityEngine;
using System.Collections;

public class PopupSecrets : GamePopup
{
    private UIWidget container;
    private UIScrollView scrollView;
    private UILabel labelName;
    private UILabel labelStatus;
    private UILabel labelFound;

    public override void Awake()
    {
        base.Awake();

        container = transform.Find("container").GetComponent<UIWidget>();
        scrollView = container.transform.Find("scrollview").GetComponent<UIScrollView>();
        labelName = scrollView.transform.Find("labelName").GetComponent<UILabel>();
        labelStatus = scrollView.transform.Find("labelStatus").GetComponent<UILabel>();
        labelFound = container.transform.Find("labelFound").GetComponent<UILabel>();

        // The close handler attaches to the first ButtonNGUI found anywhere under the popup.
        GetComponentInChildren<ButtonNGUI>().ClickCallback = () =>
        {
            StartCoroutine(SequenceEnd());
        };
    }

    public override void Init(params object[] parms)
    {
        base.Init(parms);

        string sName = string.Empty;
        string sStatus = string.Empty;

        // eSecrets.COUNT is used both here and in the "Found" total; secretsFound must hold at
        // least that many entries.
        for (int i = 0; i < (int)eSecrets.COUNT; i++)
        {
            // Only a stored 1 counts as found. The name shown is the eSecrets member's name text,
            // so renaming an enum member changes what players see.
            sName += SaveManager.ActivePlayer.secretsFound[i] == 1 ? "[00FFCAFF]" + ((eSecrets)i).ToString() + "[-]" : "[FFED00FF]???[-]";
            sName += "\n";

            sStatus += SaveManager.ActivePlayer.secretsFound[i] == 1 ? string.Empty : "not found";
            sStatus += "\n";
        }

        labelName.text = sName;
        labelStatus.text = sStatus;

        // The list reads only entries equal to 1 below eSecrets.COUNT. The found figure, however,
        // is computed by GetSum over the whole secretsFound array.
        labelFound.text = "Found " + TinyUtils.GetSum(SaveManager.ActivePlayer.secretsFound) + "/" + (int)eSecrets.COUNT;

        StartCoroutine(Sequence());
    }

    IEnumerator Sequence()
    {
        container.transform.localPosition = new Vector3(0f, -800f, 0f);

        StartCoroutine(TinyUtils.Move(container.transform, new Vector3(0f, -800f, 0f), new Vector3(0f, 0f, 0f), 0.25f, AnimCurves.Instance.animCurves[(int)eAnimCurves.ExpoOut]));
        yield return new WaitForSeconds(0.25f);
    }

    IEnumerator SequenceEnd()
    {
        // Reverse of Sequence. Exit runs after the 0.25s slide.
        StartCoroutine(TinyUtils.Move(container.transform, new Vector3(0f, 0f, 0f), new Vector3(0f, -800f, 0f), 0.25f, AnimCurves.Instance.animCurves[2]));
        yield return new WaitForSeconds(0.25f);
        Exit();
    }
}
