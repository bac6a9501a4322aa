using System.Collections;
using UnityEngine;

public class CmpGuidePageTips99 : CmpGuidePage
{
    public override void Init()
    {
        // The hidden page awards smithy 31 two seconds after it opens, the first time the secret
        // is found or while that smithy's level isn't 1.
        if (SaveManager.ActivePlayer.CheckSecret(eSecrets.HiddenPage) || SaveManager.ActivePlayer.smithyLevels[31] != 1)
            StartCoroutine(Sequence());
    }

    IEnumerator Sequence()
    {
        yield return new WaitForSeconds(2f);
        GameManager.Instance.AwardSmith(31, false, false);
    }
}
