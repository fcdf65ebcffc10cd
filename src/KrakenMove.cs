/*
 * Drives a kraken's surface-and-dive cycle and its chase of the hero ship. A countdown timer,
 * armed by UpWater or UnderWater with random durations, fires the onUpWater or onUnderWater event
 * when it runs out, and the state flips only if that event has a subscriber. While the kraken is
 * Up, each frame turns it toward the hero, pins its height to 0 and steps it forward. The step is
 * skipped when the hero is near, when a net is attached, or when the probed block ahead is not
 * walkable. An unwalkable block fires onDownBegin once per surfacing, and after timeToDive seconds
 * of being blocked it asks the bot for a new spot and fires onUpBegin.
 */
using UnityEngine;
public class KrakenMove : AObject {
    public enum State { Up, Down };

    /// <summary>
    /// Update reads this to decide which transition runs when the timer expires and whether the
    /// kraken steers and moves.
    /// </summary>
    State state = State.Up;
    float timer = 0;
    public float moveSpeed = 6f;
    public float rotateSpeed = 1f;
    /// <summary>
    /// Count of attached nets, kept between 0 and 1 by AddNet and RemoveNet; while it is 1, forward
    /// movement is suppressed.
    /// </summary>
    int net = 0;
    float upTime = 0;
    float downTime = 0;
    Kraken kraken;
    KrakenBot bot;
    Ship heroTarget;

    /// <summary>
    /// Latched on the first unwalkable probe after surfacing; OnUpWater clears it.
    /// </summary>
    bool bHasHitIsland = false;

    /// <summary>
    /// Seconds accumulated while blocked by an unwalkable block; compared against timeToDive.
    /// </summary>
    float diveTimer = 0;
    float timeToDive = 1.5f;

    public event System.Action onUpBegin;
    public event System.Action onDownBegin;
    public event System.Action onUpWater;
    public event System.Action onUnderWater;

    public State KrakenState {
        get { return state; }
        set { state = value; }
    }

    void Awake() {
        kraken = GetComponent<Kraken>();
        bot = GetComponent<KrakenBot>();
    }
    // Use this for initialization
    void Start() {

        // Setting Down before UpWater means the first timer expiry goes through OnUpWater, which
        // only acts when the state is Down.
        state = State.Down;
        UpWater();
        InitMovement();
        heroTarget = Scenario.current.heroShip;
    }

    private void InitMovement() {
        // Re-rolled on every UpWater and UnderWater: downTime falls in 2–5 s and upTime in 4–4.5
        // s.
        downTime = Random.Range(2f, 5f);
        upTime = Random.Range(4, 4.5f);
    }

    // Update is called once per frame
    void Update() {

        float deltatime = Time.deltaTime;

        // The timer only counts while positive; once it expires it stays at or below 0 until
        // UpWater or UnderWater re-arms it, so each arming triggers at most one transition.
        if (timer > 0) {
            timer -= deltatime;
            if (timer <= 0) {
                switch (state) {
                case State.Up:
                    OnUnderWater();
                    break;
                case State.Down:
                    OnUpWater();
                    break;
                }

            }
        }

        // Steering and moving happen only while surfaced.
        if (state == State.Up) {
            if (heroTarget != null) {

                Quaternion newVal = Quaternion.RotateTowards(rotation, Quaternion.LookRotation((heroTarget.transform.position - position).normalized, Vector3.up), rotateSpeed * deltatime);
                // RotateTowards can return NaN components for a degenerate direction, for example
                // when the hero sits exactly at the kraken's position; such results are dropped so
                // the rotation stays valid.
                if(!float.IsNaN(newVal.x) && !float.IsNaN(newVal.y) && !float.IsNaN(newVal.z) && !float.IsNaN(newVal.w)) {
                    rotation = newVal;
                }
            }

            Vector3 pos = transform.position;
            // Keeps the surfaced kraken at height 0 before it moves.
            pos.y = 0;
            transform.position = pos;
            MoveTowardsPlayer();
        }
    }

    public void MoveTowardsPlayer() {
        if (heroTarget != null) {
            // Stops approaching once Utils.IsDistanceLow reports the hero within kickDistance
            // minus 5; with a kickDistance of 20, that threshold is 15.
            if (Utils.IsDistanceLow(heroTarget.transform.position, transform.position, bot.kickDistance - 5f))
                return;

            Vector3 dir = (heroTarget.transform.position - transform.position);
            dir.Normalize();
            Vector3 step2 = dir * moveSpeed * Time.deltaTime;
            Block b = null;

            // Probes the map several steps ahead: 3 for a mini kraken and 5 otherwise. At
            // moveSpeed 6 and 60 fps a step is 0.1, so the probe looks 0.3 or 0.5 units ahead.
            // Without a Kraken component b stays null and nothing moves.
            if (kraken != null) {
                if (kraken.bIsMiniKraken) {
                    b = Map.current.GetBlock(transform.position + step2 * 3);

                } else {
                    b = Map.current.GetBlock(transform.position + step2 *5);

                }
            }
            if (b != null) {
                if (b.IsWalkable) {
                    if (net < 1)
                        transform.position = transform.position + step2;

                } else {
                    // onDownBegin fires once per surfacing. The latch is set only when a listener
                    // exists, so without one diveTimer never advances.
                    if (this.onDownBegin != null && bHasHitIsland == false) {
                        OnDownBegin();
                        bHasHitIsland = true;
                    }

                    if (bHasHitIsland) {
                        diveTimer += Time.deltaTime;
                    }

                    // After 1.5 s of blocked frames the bot picks a new spot and onUpBegin fires;
                    // state and timer are left unchanged here.
                    if (diveTimer >= timeToDive) {
                        bot.FindNewSpot();
                        diveTimer = 0;
                        if (this.onUpBegin != null) {
                            this.onUpBegin();
                        }
                    }
                }
            }
        } else if (Scenario.current.heroShip != null) {
            // Re-acquires the hero when the target is missing; movement resumes on the next frame.
            heroTarget = Scenario.current.heroShip;
        }
    }

    /// <summary>
    /// The duration comes from upTime, and the switch in Update picks the transition on expiry from
    /// the state at that time.
    /// </summary>
    public void UpWater() {
        InitMovement();
        timer = upTime;
        OnUpBegin();
    }

    public void UnderWater() {
        InitMovement();
        timer = downTime;
        OnDownBegin();
    }

    void OnUpBegin() {
        if (this.onUpBegin != null) {
            this.onUpBegin();
        }
    }

    void OnDownBegin() {
        if (this.onDownBegin != null) {
            this.onDownBegin();
        }
    }

    /// <summary>
    /// Surfacing also resets the island latch and diveTimer, so the next blocked encounter starts a
    /// fresh dive countdown.
    /// </summary>
    void OnUpWater() {
        if (this.onUpWater != null && state == State.Down) {
            this.onUpWater();
            state = State.Up;
            bHasHitIsland = false;
            diveTimer = 0;
        }
    }

    void OnUnderWater() {
        if (this.onUnderWater != null && state == State.Up) {
            this.onUnderWater();
            state = State.Down;
        }
    }

    /// <summary>
    /// Snaps instantly, with no rate limit, and requires heroTarget to be set.
    /// </summary>
    public void LookAtHero() {
        rotation = Quaternion.LookRotation((heroTarget.transform.position - position).normalized, Vector3.up);
    }

    public void AddNet() {
        if (net < 1) {
            net++;
        }
    }

    public void RemoveNet() {
        if (net > 0) {
            net--;
        }
    }
}
