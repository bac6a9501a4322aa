/*
 * Drives a tappable gnome that enters from a random screen side, runs between random points with
 * idle pauses, and leaves toward the opposite side. The GnomeState setter does each state's entry
 * work (speed, timers, animation, target), so Update and OnClick change behaviour just by
 * assigning it. Each tap costs one life and grants a normal reward, and the last tap grants the
 * larger reward set and sends the gnome toward its exit. Once it reaches the exit it hides, and
 * after half a life span in hiding it re-inits itself.
 */
#region Using
using UnityEngine;

#endregion

public class Gnome : ClickObject {
    public enum eGnomeState {
        Idle = 0,
        Hit = 1,
        Run = 2,
        Hidden = 3
    }
    
    public Animator animController;

    private Transform _transform;
    /// <summary>
    /// Distance at or below which the gnome counts as having arrived at targetPos.
    /// </summary>
    private float posThreshold = 0.1f;
    private float speed = 3f;

    public Vector2 targetPos;
    private eGnomeState state;
    private float curSpeed;

    private float idleTimer;
    /// <summary>
    /// Seconds since the last Init or Hide. It is compared with lifeRate to send the gnome out, and
    /// with half of lifeRate to respawn it while hidden.
    /// </summary>
    private float timerLife;
    private float lifeRate;
    private float stunTimer;
    private float fxTimer;

    public int life;

    private Vector2 startPos;
    private Vector2 endPos;

    private GameReward[] RewardNormal;
    private GameReward[] RewardFinal;

    public eGnomeState GnomeState {
        get { return state; }
        set {
            state = value;
            switch (state) {
                case eGnomeState.Idle:
                    curSpeed = 0;
                    idleTimer = UnityEngine.Random.Range(0.5f, 1.5f);
                    animController.Play(AnimatorCashe.idle);
                    break;
                case eGnomeState.Run:
                    // With no life left, the run goes to the exit point instead of a random point.
                    if (life <= 0) {
                        SetTargetPos(endPos);
                    }
                    else {
                        SetTargetPos();
                    }
                    curSpeed = speed;
                    animController.Play(AnimatorCashe.run);
                    break;
                case eGnomeState.Hidden:
                    // Moves the gnome far off-screen. Update still checks hidden gnomes so that
                    // they can respawn.
                    _transform.position = new Vector2(-1000, -1000);
                    break;
                case eGnomeState.Hit:
                    animController.Play(AnimatorCashe.hit);
                    // For these 0.5 seconds Update returns early, so the gnome neither moves nor
                    // counts down its idle timer.
                    stunTimer = 0.5f;
                    break;
                default:
                    break;
            }
        }
    }

    void Awake() {
        RewardNormal = new GameReward[] {
            new GameReward(eRewards.Gold, UnityEngine.Random.Range(3, 9)),
            new GameReward(eRewards.Iron, UnityEngine.Random.Range(1, 3)),
        };

        RewardFinal = new GameReward[] {
            new GameReward(eRewards.Gold, UnityEngine.Random.Range(5, 15)),
            new GameReward(eRewards.Gems, UnityEngine.Random.Range(1, 2)),
            new GameReward(eRewards.Iron, UnityEngine.Random.Range(3, 5)),
            new GameReward(eRewards.Boost, UnityEngine.Random.Range(1, 2))
        };

        _transform = GetComponent<Transform>();
        animController = GetComponentInChildren<Animator>();
        // timerLife and lifeRate both start at 0, so the first Update that runs gnome logic finds
        // 0 >= 0 and calls Init at once.
        GnomeState = eGnomeState.Hidden;
    }

    public Gnome Init() {
        GnomeState = eGnomeState.Run;
        timerLife = 0f;
        // Needs three taps plus the GnomeLife attribute, truncated to an int.
        life = 3 + (int)GameManager.Instance.GetAttribValue(eAttributes.GnomeLife);
        idleTimer = 0f;
        fxTimer = 0f;
        // Seconds on screen before the gnome heads for its exit.
        lifeRate = UnityEngine.Random.Range(6f, 10f);
        animController.SetFloat("hasSack", 1f);
        int dir = UnityEngine.Random.Range(0, 100) < 50 ? -1 : 1;
        // Example: dir -1 gives a start of (-12, y) with y between -3 and 0 and an exit of (12,
        // y'), so the gnome always crosses the screen.
        startPos = new Vector2(12 * dir, UnityEngine.Random.Range(0f, -3f));
        endPos = new Vector2(startPos.x * -1f, UnityEngine.Random.Range(0f, -3f));
        _transform.position = startPos;
        // Picks the target again now that the gnome stands at startPos. The Run setter above chose
        // a target and set the sprite's facing from the old position.
        SetTargetPos();

        int mod = 1;
        if (TinyUtils.RollChance(GameManager.Instance.GetAttribValue(eAttributes.DoubleTreasureGnomeFinalRewardChance), 0)) {
            mod = 2;
        }

        RewardNormal = new GameReward[] {
            new GameReward(eRewards.Gold, UnityEngine.Random.Range(3, 9)),
            new GameReward(eRewards.Iron, UnityEngine.Random.Range(1, 3)),
        };

        // Rebuilt on each Init so that every appearance rolls fresh amounts. The integer
        // Random.Range excludes its max, so Gems and Boost are always 1, or 2 when mod doubles
        // them.
        RewardFinal = new GameReward[] {
            new GameReward(eRewards.Gold, UnityEngine.Random.Range(5, 15) * mod),
            new GameReward(eRewards.Gems, UnityEngine.Random.Range(1, 2) * mod),
            new GameReward(eRewards.Iron, UnityEngine.Random.Range(3, 5) * mod),
            new GameReward(eRewards.Boost, UnityEngine.Random.Range(1, 2) * mod)
        };

        return this;
    }

    public override void Update() {
        base.Update();

        // Gnome logic runs only while the day is active, or once life reaches 0 so it can still walk
        // off after the final tap.
        if (GameManager.Instance.CurGameState == GameState.Active || life <= 0) {
            timerLife += Time.deltaTime;
            // During the stun Update returns before any other logic, and when the stun ends the
            // gnome starts running to a new target.
            if (GnomeState == eGnomeState.Hit) {
                if (stunTimer > 0f) {
                    stunTimer -= Time.deltaTime;
                    return;
                }
                else {
                    GnomeState = eGnomeState.Run;
                }
            }

            // Once lifeRate seconds have passed, the target is forced to the exit point on every
            // frame, which overrides any random target.
            if (GnomeState != eGnomeState.Hidden && timerLife >= lifeRate) {
                SetTargetPos(endPos);
            }

            if (GnomeState == eGnomeState.Hidden && timerLife >= (lifeRate * 0.5f)) {
                Init();
            }

            if (GnomeState == eGnomeState.Idle) {
                idleTimer -= Time.deltaTime;
                if (idleTimer <= 0f) {
                    GnomeState = eGnomeState.Run;
                }
                else {
                    return;
                }
            }

            if (GnomeState == eGnomeState.Run) {
                if (!CheckAtTarget()) {                  
                    animController.SetFloat("floatSpeed", curSpeed);
                    // Each step is proportional to the remaining gap, so the gnome slows as it
                    // arrives. At speed 3 and 1/60 s per frame it covers 5% of the gap each frame.
                    float dirX = (targetPos.x - _transform.position.x) * curSpeed * Time.deltaTime;
                    float dirY = (targetPos.y - _transform.position.y) * curSpeed * Time.deltaTime;
                    _transform.Translate(new Vector3(dirX, dirY, 0));
                }
                else {
                    // Arriving at the exit point hides the gnome, and arriving at any other target
                    // starts an idle pause.
                    if (Vector2.Distance(_transform.position, endPos) <= posThreshold) {
                        Hide();
                    }
                    else {
                        GnomeState = eGnomeState.Idle;
                    }
                }
            }
        }
    }

    public void SetTargetPos(Vector2 _target = default(Vector2)) {
        // default(Vector2) is (0,0), so an explicit target of (0,0) is also replaced by a random
        // point.
        if (_target == default(Vector2)) {
            // x is an integer from -8 to 7, and y is a float between -4 and -1.15.
            _target = new Vector2(UnityEngine.Random.Range(-8, 8), UnityEngine.Random.Range(-4f, -1.15f));
        }

        targetPos = _target;
        int dirX = (targetPos.x - _transform.position.x) < 0 ? -1 : 1;
        // Flips the child named "sprite" to face left when the target lies to the left.
        _transform.Find("sprite").GetComponent<SpriteRenderer>().flipX = dirX == -1;
    }

    public override void OnClick(Vector3 pos) {
        // Taps are ignored outside an active day, once life is spent, and while the gnome is still
        // stunned from the last tap.
        if (GameManager.Instance.CurGameState == GameState.Active && life > 0 && GnomeState != eGnomeState.Hit) {
            AchievementData.UpdateProgress(eAchievementGoal.PokeGnomes, 1f);
            GnomeState = eGnomeState.Hit;
            life--;
            eFX fx = (UnityEngine.Random.Range(0, 2) == 0) ? eFX.TextOomph : eFX.TextPow;
            GameManager.Instance.CreateFX(fx, _transform.position);

            // The score gain is the current streak times 10 on the final tap and times 5
            // otherwise. For example, a streak of 4 gives 40 or 20.
            int mod = (life == 0) ? 10 : 5;

            // The final tap drops the sack animation and gives the larger reward set. The Hit
            // state then leads to a Run toward endPos, because life is now 0.
            if (life == 0) {
                animController.SetFloat("hasSack", 0f);
                GameManager.Instance.ChooseReward(RewardFinal, 3, _transform.position);
                SaveManager.ActivePlayer.CheckSecret(eSecrets.PokeGnome);
            }
            else {
                GameManager.Instance.ChooseReward(RewardNormal, 1, _transform.position);
            }

            SoundManager.Instance.Play2DSound(eSFX.Gnome_Hit);
            GameManager.Instance.UpdateScore(SaveManager.ActivePlayer.CurStreak * mod);
        }
    }

    public bool CheckAtTarget() {
        float distance = Vector2.Distance(_transform.position, targetPos);
        if (distance <= posThreshold) {
            return true;
        }
        else {
            return false;
        }
    }

    public void Hide() {
        timerLife = 0f;
        GnomeState = eGnomeState.Hidden;
        int rate = UnityEngine.Random.Range(50, 125);
        rate += (int)GameManager.Instance.GetAttribValue(eAttributes.GnomeSpawnRate);
        // The ticker gets 50 to 124 plus the GnomeSpawnRate attribute, with a floor of 25. For
        // example, a roll of 60 with an attribute of -40 gives 20, which is raised to 25.
        SaveManager.ActivePlayer.GnomeTicker = Mathf.Max(rate, 25);
    }
}
