/*
 * Defines the video-ad offers and a static table of three offers. Each offer names a bonus type
 * and an amount, and Use grants that bonus, reports a metric and counts progress toward an
 * achievement. VideoAdOfferData.Init must fill the table before GetDefByID or GetRandomOffer is
 * called.
 */
#region Using
using UnityEngine;
using System.Collections.Generic;

#endregion

#region VideoAdOfferDef
public class VideoAdOfferDef {
    public int id;
    public string name;
    public string desc;

    public eVideoOfferType offerType;
    public float value;
    public eResources resourceType;
    public bool disabled;

    /// <summary>
    /// disabled is not set here, so every new offer starts enabled.
    /// </summary>
    public VideoAdOfferDef(int _id, string _name, string _desc, eVideoOfferType _offerType, float _value, eResources _resourceType = eResources.None) {
        id = _id;
        name = _name;
        desc = _desc;
        offerType = _offerType;
        value = _value;
        resourceType = _resourceType;
    }

    /// <summary>
    /// True when a resource type was supplied, which is the case for all three table entries.
    /// </summary>
    public bool IsResource {
        get { return resourceType != eResources.None; }
    }

    public void Use() {
        switch (offerType) {
            case eVideoOfferType.BonusGems:
                // The float value is truncated to an int, so 49.9 would grant 49.
                GameManager.Instance.ModifyResources(eResources.Gems, (int)value);
                ServerManager.ReportMetric(eMetrics.VideoAdOfferGems, value);
                break;

            case eVideoOfferType.BonusGold:
                GameManager.Instance.ModifyResources(eResources.Gold, (int)value);
                ServerManager.ReportMetric(eMetrics.VideoAdOfferGold, value);
                break;

            case eVideoOfferType.BonusIron:
                GameManager.Instance.ModifyResources(eResources.Iron, (int)value);
                ServerManager.ReportMetric(eMetrics.VideoAdOfferIron, value);
                break;
        }

        // Runs after the switch, so it counts even for an offer type that matches no case.
        AchievementData.UpdateProgress(eAchievementGoal.WatchTVAd, 1f);
    }
}
#endregion

#region VideoAdOfferData
public static class VideoAdOfferData {
    public static void Init() {
        Data[0] = new VideoAdOfferDef(0, "Bonus Gold", "Bonus Gold!", eVideoOfferType.BonusGold, 500, eResources.Gold);
        Data[1] = new VideoAdOfferDef(1, "Bonus Iron", "Bonus Iron!", eVideoOfferType.BonusIron, 100, eResources.Iron);
        Data[2] = new VideoAdOfferDef(2, "Bonus Gems", "Bonus Gems!", eVideoOfferType.BonusGems, 50, eResources.Gems);
    }

    public static VideoAdOfferDef GetDefByID(int id) {
        return Data[id];
    }

    /// <summary>
    /// Picks uniformly among the enabled offers.
    /// </summary>
    public static VideoAdOfferDef GetRandomOffer() {
        List<int> ids = new List<int>();
        for (int i = 0; i < Data.Length; i++) {
            if (!Data[i].disabled) {
                ids.Add(i);
            }
        }

        // If every offer is disabled, this still returns Data[0], even though it is disabled.
        return ids.Count > 0 ? Data[ids[UnityEngine.Random.Range(0, ids.Count)]] : Data[0];
    }

    public static VideoAdOfferDef[] Data = new VideoAdOfferDef[3];
}
#endregion
