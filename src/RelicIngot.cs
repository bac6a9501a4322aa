/*
 * A breakable ingot that takes hits until its hit points reach zero, then plays an open animation
 * and grants a relic by raising its saved level from 0 to 1. Outside Unlock mode it then hides
 * itself, adds the definition's points to the score and asks the controller for a new pattern.
 * Awake caches the child renderers and animator, and Init must run before Hit to load the
 * definition, hit points and icon.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class RelicIngot : MonoBehaviour
{

    public float maxHP;
    public float hp;
    public bool opened;
    private RelicDef def;
    private SpriteRenderer spriteRelic;
    private SpriteRenderer spriteRelicUnlock;
    private Animator animCont;
    /// <summary>
    /// Keeps Open from starting twice when hits keep landing after hp reaches zero; opened is set
    /// only once the coroutine finishes.
    /// </summary>
    private bool wasOpened = false;
    private Sprite[] ingotSprites;

    private void Awake()
    {
        spriteRelic = transform.Find("sprite").Find("effect_burst").GetComponent<SpriteRenderer>();
        spriteRelicUnlock = transform.Find("sprite").Find("relic_unlock").GetComponent<SpriteRenderer>();
        animCont = transform.Find("sprite").GetComponent<Animator>();
    }

    public void Init(RelicDef _def)
    {
        opened = false;
        def = _def;
        // Example: with HP 10, hits of 4, 4 and 4 leave 6, 2 and -4, and the third hit starts
        // Open.
        hp = maxHP = def.HP;
        wasOpened = false;
        gameObject.SetActive(true);
        string iconName = "relicIcon_" + def.id.ToString();
        spriteRelicUnlock.sprite = GameManager.relicIconSprites[iconName];
        spriteRelicUnlock.gameObject.SetActive(false);
        SoundManager.Instance.Play2DSound(eSFX.ChestSpawn);
    }

    public bool Hit(float power)
    {
        animCont.SetTrigger("trigHit");
        hp -= power;
        if (hp <= 0f && wasOpened == false)
        {
            wasOpened = true;
            StartCoroutine("Open");
        }
        // Returns true on every hit at or below zero, not only the hit that opened it.
        return (hp <= 0f);
    }
    private IEnumerator Open()
    {
        spriteRelicUnlock.gameObject.SetActive(true);
        animCont.SetTrigger("trigOpen");
        yield return new WaitForSeconds(0.2f);

        GetReward();
        SoundManager.Instance.Play2DSound(eSFX.ChestOpen);

        yield return new WaitForSeconds(0.3f);

        // In Unlock mode the ingot stays visible and no score is added.
        if (GameManager.Instance.CurGameMode != GameMode.Unlock)
        {
            gameObject.SetActive(false);
            //show da score
            GameManager.Instance.UpdateScore(def.points);
            GameManager.Instance.Controller.SetNewPattern(-1);
        }
        opened = true;

    }

    private void GetReward()
    {
        // Reads the relic id from GameManager's selected definition rather than from def.
        int relicId = GameManager.Instance.relicIngotDefSelected.id;
        // Any level other than 0 is logged as an error and left unchanged.
        if (SaveManager.ActivePlayer.relicLevels[relicId] == 0)
        {
            SaveManager.ActivePlayer.relicLevels[relicId] = 1;
        }
        else
        {
            Debug.LogError("[RelicIngot] -- Error... shouldnt be trying to level up a relic from past 1 -- ID:" + relicId);
        }
    }
}
