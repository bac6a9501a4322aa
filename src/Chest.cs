using System.Collections;
using UnityEngine;

/// <summary>
/// The treasure chest that comes up in place of an item during a day. Taps wear its HP down; when
/// it opens, its reward goes through GameManager.ChooseReward and the next pattern is set.
/// </summary>
public class Chest : MonoBehaviour
{
    public float maxHP;
    public float hp;
    public bool opened;
    private BuildPatternDef def;
    private Animator animCont;
    private bool wasOpened = false;
    private bool rewarded = false;

    private void Awake()
    {
        animCont = transform.Find("sprite").GetComponent<Animator>();
    }

    public void Init(BuildPatternDef _def)
    {
        opened = false;
        wasOpened = false;
        rewarded = false;
        def = _def;
        hp = maxHP = def.HP;
        gameObject.SetActive(true);
        SoundManager.Instance.Play2DSound(eSFX.ChestSpawn);
    }

    public bool Hit(float power)
    {
        // A chest still being built when the day ended is hidden by GameOver, while
        // Controller.Init keeps its pattern for the next day: show it again and let it open.
        if (!gameObject.activeSelf)
        {
            gameObject.SetActive(true);
            wasOpened = false;
        }

        animCont.SetTrigger("trigHit");
        hp -= power;
        if (hp <= 0f && wasOpened == false)
        {
            wasOpened = true;
            StartCoroutine(Open());
        }
        return (hp <= 0f);
    }

    private IEnumerator Open()
    {
        animCont.SetTrigger("trigOpen");
        yield return new WaitForSeconds(0.2f);

        // rewarded keeps a reopen (see Hit) from paying twice.
        if (!rewarded)
        {
            rewarded = true;
            GetReward();
        }
        SoundManager.Instance.Play2DSound(eSFX.ChestOpen);

        yield return new WaitForSeconds(0.3f);

        opened = true;
        // No yield follows, so the lines after the deactivation still run.
        gameObject.SetActive(false);
        GameManager.Instance.UpdateScore(def.GetPoints());
        GameManager.Instance.Controller.SetNewPattern(-1);
    }

    /// <summary>
    /// One roll per two rarity steps (Common 1 ... Legendary 3), each picking gold, iron, a
    /// blueprint of the chest's rarity or a smith orb. Amounts grow with rarity.
    /// </summary>
    private void GetReward()
    {
        int r = (int)def.rarity;
        GameReward[] rewards = new GameReward[] {
            new GameReward(eRewards.Gold, 10 * (r + 1)),
            new GameReward(eRewards.Iron, 2 * (r + 1)),
            new GameReward(eRewards.Blueprint, 1, r),
            new GameReward(eRewards.Smith, 1)
        };

        GameManager.Instance.ChooseReward(rewards, 1 + r / 2, transform.position);
        AchievementData.UpdateProgress(eAchievementGoal.OpenChests, 1);
    }
}
