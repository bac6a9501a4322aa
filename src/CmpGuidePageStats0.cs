/*
 * Fills the guide's stats page. Awake looks up the labels, fill bars and key-item buttons by child
 * name. Init rewrites every value from the active player's save and the data classes each time the
 * page opens. The page has two containers: a scrolling list of raw stats, and a progress panel
 * with counts, fill bars and key-item totals. The three key-item sprites open popups when clicked.
 */
using UnityEngine;

public class CmpGuidePageStats0 : CmpGuidePage
{
    private UIWidget containerStats;
    private UIWidget containerProgress;

    private UIScrollView scrollview;
    private UILabel labelComplete;
    private UILabel labelStatName;
    private UILabel labelStatValue;
    private UILabel labelTaps;
    private UILabel labelSmiths;
    private UILabel labelUpgrades;
    private UILabel labelPatterns;
    private UILabel labelRelics;
    private UILabel labelSecrets;
    private UILabel labelMusicTracks;
    private UILabel labelFranchise;

    private UISprite spriteTaps;
    private UISprite spriteSmiths;
    private UISprite spriteUpgrades;
    private UISprite spritePatterns;
    private UISprite spriteRelics;

    void Awake()
    {
        containerStats = transform.Find("containerStats").GetComponent<UIWidget>();
        containerProgress = transform.Find("containerProgress").GetComponent<UIWidget>();

        scrollview = containerStats.transform.Find("scrollview").GetComponent<UIScrollView>();
        labelComplete = containerProgress.transform.Find("labelComplete").GetComponent<UILabel>();

        labelStatName = scrollview.transform.Find("labelStatName").GetComponent<UILabel>();
        labelStatValue = scrollview.transform.Find("labelStatValue").GetComponent<UILabel>();

        // Each progress container must hold a labelValue and a spriteBarFill child. If either is
        // missing, Find returns null and the chained GetComponent throws. The chest container
        // feeds the taps label.
        labelTaps = containerProgress.transform.Find("containerChest").transform.Find("labelValue").GetComponent<UILabel>();
        labelSmiths = containerProgress.transform.Find("containerSmiths").transform.Find("labelValue").GetComponent<UILabel>();
        labelUpgrades = containerProgress.transform.Find("containerUpgrades").transform.Find("labelValue").GetComponent<UILabel>();
        labelPatterns = containerProgress.transform.Find("containerForge").transform.Find("labelValue").GetComponent<UILabel>();
        labelRelics = containerProgress.transform.Find("containerRelics").transform.Find("labelValue").GetComponent<UILabel>();
        labelSecrets = containerProgress.transform.Find("containerKeyItems").transform.Find("labelSecrets").GetComponent<UILabel>();
        labelMusicTracks = containerProgress.transform.Find("containerKeyItems").transform.Find("labelRecord").GetComponent<UILabel>();
        labelFranchise = containerProgress.transform.Find("containerKeyItems").transform.Find("labelFranchise").GetComponent<UILabel>();

        spriteTaps = containerProgress.transform.Find("containerChest").transform.Find("spriteBarFill").GetComponent<UISprite>();
        spriteSmiths = containerProgress.transform.Find("containerSmiths").transform.Find("spriteBarFill").GetComponent<UISprite>();
        spriteUpgrades = containerProgress.transform.Find("containerUpgrades").transform.Find("spriteBarFill").GetComponent<UISprite>();
        spritePatterns = containerProgress.transform.Find("containerForge").transform.Find("spriteBarFill").GetComponent<UISprite>();
        spriteRelics = containerProgress.transform.Find("containerRelics").transform.Find("spriteBarFill").GetComponent<UISprite>();

        // Each key-item sprite opens its own popup when clicked.
        containerProgress.transform.Find("containerKeyItems").transform.Find("spriteSecret").GetComponent<ButtonNGUI>().ClickCallback = () => UIManager.Instance.SetPopup(ePopups.Secrets);
        containerProgress.transform.Find("containerKeyItems").transform.Find("spriteRecord").GetComponent<ButtonNGUI>().ClickCallback = () => UIManager.Instance.SetPopup(ePopups.MusicTracks);
        // The franchise button opens the Squire popup and passes its message as the first
        // parameter.
        containerProgress.transform.Find("containerKeyItems").transform.Find("spriteFranchise").GetComponent<ButtonNGUI>().ClickCallback = () => UIManager.Instance.SetPopup(ePopups.Squire, new object[] { "These are your franchises. Unlock them to earn more Gold!" });
    }

    public override void Init()
    {
        string statName = string.Empty;
        string statValue = string.Empty;

        // GetCompletePercent is read as a 0–1 fraction: 0.456 becomes "46%" through the "0"
        // format.
        labelComplete.text = (GameManager.Instance.GetCompletePercent() * 100).ToString("0") + "%";
        // Each list index is cast to eStats for its name, so the stats list must follow the enum
        // order.
        for (int s = 0; s < SaveManager.ActivePlayer.stats.Count; s++)
        {
            // Stats whose enum name starts with a lowercase h are skipped. Names and values are
            // built as parallel newline-separated columns, so the two labels line up row by row.
            if ((((eStats)s).ToString().Substring(0, 1) != "h"))
            {
                statName += ((eStats)s).ToString() + "\n";
                statValue += SaveManager.ActivePlayer.stats[s].ToString() + "\n";
            }
        }

        labelStatName.text = statName;
        labelStatValue.text = statValue;

        // The label shows the ticker itself, while the bar fills as the ticker falls. For example,
        // needed 100 and ticker 25 give (100-25)/100 = 0.75.
        labelTaps.text = SaveManager.ActivePlayer.chestTicker.ToString();
        labelSmiths.text = SmithyData.GetCounts()[0] + "/" + SmithyData.GetCounts()[1];
        labelUpgrades.text = UpgradeData.GetCounts()[0] + "/" + UpgradeData.GetCounts()[1];
        labelPatterns.text = BuildPatterns.GetCounts()[0] + "/" + BuildPatterns.GetCounts()[1];
        labelRelics.text = RelicData.GetCounts()[0] + "/" + RelicData.GetCounts()[1];

        labelMusicTracks.text = MusicData.MusicFound + "/" + MusicData.TotalTracks;
        // The secret total is the number of eSecrets values, not the length of secretsFound.
        labelSecrets.text = TinyUtils.GetSum(SaveManager.ActivePlayer.secretsFound) + "/" + (int)eSecrets.COUNT;
        labelFranchise.text = "x" + SaveManager.ActivePlayer.franchiseLevel;

        spriteTaps.fillAmount = ((float)SaveManager.ActivePlayer.chestTapsNeeded - (float)SaveManager.ActivePlayer.chestTicker) / SaveManager.ActivePlayer.chestTapsNeeded;
        // The count is cast to float before dividing, so 3 of 10 gives 0.3 rather than integer 0.
        spriteSmiths.fillAmount = (float)SmithyData.GetCounts()[0] / SmithyData.GetCounts()[1];
        spriteUpgrades.fillAmount = (float)UpgradeData.GetCounts()[0] / UpgradeData.GetCounts()[1];
        spritePatterns.fillAmount = (float)BuildPatterns.GetCounts()[0] / BuildPatterns.GetCounts()[1];
        spriteRelics.fillAmount = (float)RelicData.GetCounts()[0] / RelicData.GetCounts()[1];
    }
}
