/*
 * Lists every music track. Found tracks show their name in one color; the others show ??? in
 * another color, with "not found" beside them. Init builds two newline-separated strings with one
 * line per track, for the name label and the status label, so the rows of the two labels line up.
 * The found and total counts come from MusicData. The panel slides up on open and slides back down
 * before Exit when closed.
 */
using UnityEngine;
using System.Collections;

public class PopupMusicTracks : GamePopup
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

        // MusicData.Data and musicFound must each hold at least eMusic.COUNT entries.
        for (int i = 0; i < (int)eMusic.COUNT; i++)
        {
            MusicDef d = MusicData.Data[i];

            // Only a stored 1 counts as found; any other value shows ???. For example, flags [1,
            // 0] give a colored name line and a ??? line for the names, and an empty line then
            // "not found" for the status.
            sName += SaveManager.ActivePlayer.musicFound[i] == 1 ? "[00FFCAFF]" + d.name + "[-]" : "[FFED00FF]???[-]";
            sName += "\n";

            sStatus += SaveManager.ActivePlayer.musicFound[i] == 1 ? string.Empty : "not found";
            sStatus += "\n";
        }

        labelName.text = sName;
        labelStatus.text = sStatus;

        // The count comes from MusicData, not from this loop.
        labelFound.text = "Found " + MusicData.MusicFound.ToString() + "/" + MusicData.TotalTracks.ToString();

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
        // Reverse of Sequence. Exit runs only after the 0.25s slide has had time to finish.
        StartCoroutine(TinyUtils.Move(container.transform, new Vector3(0f, 0f, 0f), new Vector3(0f, -800f, 0f), 0.25f, AnimCurves.Instance.animCurves[2]));
        yield return new WaitForSeconds(0.25f);
        Exit();
    }
}
