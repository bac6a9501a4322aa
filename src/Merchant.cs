/*
 * A tappable merchant that, while Active and with life left, pays 1 or 2 gold per tap, shakes the
 * camera and plays a hit animation. Update returns the merchant to idle after 0.2 seconds, and it
 * looks angry once life is spent.
 */
#region Using
using UnityEngine;

#endregion

public class Merchant : ClickObject {
    int life;

    Animator anim;

    float hitTimer;

    void Awake() {
        anim = GetComponentInChildren<Animator>();
    }

    public void Reset() {
        // life is 4 to 8 taps plus the rounded IncreaseMerchantGold attribute. It starts at 0, so
        // taps pay nothing until Reset runs.
        life = UnityEngine.Random.Range(4, 9);
        life += Mathf.RoundToInt(GameManager.Instance.GetAttribValue(eAttributes.IncreaseMerchantGold));
    }

    public override void Update() {
        base.Update();

        if (hitTimer > 0f) {
            hitTimer -= Time.deltaTime;
            if (hitTimer <= 0f) {
                anim.Play(GetIdleAnim());
            }
        }
    }

    public override void OnClick(Vector3 pos) {
        if (life > 0 && State == eActiveState.Active) {
            // The integer range excludes 3, so each tap gives 1 or 2 gold, with one coin effect
            // per gold.
            int rewardAmt = UnityEngine.Random.Range(1, 3);
            GameManager.Instance.ModifyResources(eResources.Gold, rewardAmt);

            for (int i = 0; i < rewardAmt; i++) {
                GameManager.Instance.CreateFX(eFX.Coin, new Vector2(pos.x, pos.y));
            }

            (UIManager.Instance.SubScreens[(int)eSubscreen.GameOver] as SubScreenNormalOver).ClickedMerchant(rewardAmt);
            SoundManager.Instance.Play2DSound(eSFX.TakeDamage);
            life--;
            anim.Play("merchantHit");
            hitTimer = 0.2f;
            GameManager.Instance.ShakeCamera(0.1f, 0.03f, 0.1f, 1f);
            SaveManager.ActivePlayer.CheckSecret(eSecrets.Negotiate);
        }
    }

    public string GetIdleAnim() {
        return (life <= 0) ? "merchantIdleAngry" : "merchantIdle";
    }
}
