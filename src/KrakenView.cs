/*
 * Presents a kraken. It plays animations on krakenEntity for damage, death, diving, surfacing,
 * shooting and kicking, spawns particle effects and plays sounds. Each frame it moves the HUD ship
 * marker to the model while the kraken is alive and bobs the model with a sine wave. Damage sounds
 * step through damageSounds once each as the damage progress value falls.
 */
using UnityEngine;

public class KrakenView : AObject {
    public SoundManager.Clip dieSound = SoundManager.Clip.KrakenDie;
    public SoundManager.Clip moaningSound = SoundManager.Clip.KrakenMoaning;

    public SoundManager.Clip[] damageSounds = null;

    public GameObject effectDie;
    public GameObject effectDieLow;
    public GameObject effectDown;
    public GameObject effectDownLow;

    public ParticleEmitter effectUnderWater;

    public Transform krakenEntity = null;

    int lastDamageIdx;
    bool bIsDown = false;

    public bool bIsPapa = false;

    public GameObject waterRing;

    public UILayer shipPoint = null;

    public UILayer ShipPoint {
        get { return shipPoint; }
        set { shipPoint = value; }
    }

    public bool IsDown {
        get { return bIsDown; }
        set { bIsDown = value; }
    }

    bool bIsDead = false;

    void Start() {
        // Start reads damageSounds.Length, so the array must be assigned. The seed n+1 is above
        // any reachable index, so the first qualifying damage index always plays.
        lastDamageIdx = damageSounds.Length + 1;
        krakenEntity.animation.PlayQueued("idle");

        bIsDead = false;
        if (waterRing != null) {
            waterRing.active = true;
        }
    }

    void Update() {
        if (shipPoint != null && !bIsDead) {
            // The marker tracks the animated model rather than the root object, so the bob shows
            // in the HUD.
            HUDController.current.shipPoints.OnShipPointUpdated(shipPoint, krakenEntity.position);
        }

        Wavering();
    }

    public void SetVisible(bool visibility) {
        if (visibility) {
            // The spawned marker replaces the stored one. Hiding only asks the HUD to destroy the
            // marker and keeps the reference.
            shipPoint = HUDController.current.shipPoints.OnShipSpawn(shipPoint);
        } else {
            if (shipPoint != null)
                HUDController.current.shipPoints.OnShipDestroy(shipPoint);
        }
    }

    public void ShowDamage(float progress) {
        // No damage feedback is shown while IsDown is set from outside.
        if (bIsDown) {
            return;
        }

        // The damage animation only interrupts idle, so shoot, hit, up or down animations are
        // never cut short.
        if (krakenEntity.animation.IsPlaying("idle")) {
            krakenEntity.animation.Play("damage");
            krakenEntity.animation.PlayQueued("idle");
        }

        // idx = round(progress × (n+1)). With 3 sounds, progress 0.7 gives 3 and plays sounds[2],
        // 0.4 gives 2 and plays sounds[1], and 0.2 gives 1 and plays sounds[0]. The last index is
        // then set to 0, which blocks further sounds, and 0.9 gives 4, which plays nothing.
        int idx = Mathf.RoundToInt(progress / (1f / (damageSounds.Length + 1)));
        if (idx < lastDamageIdx && idx > 0) {
            SoundManager.PlayOnce(damageSounds[idx - 1]);
            lastDamageIdx = (idx > 1) ? idx : 0;
        }
    }

    public void ShowDie() {
        // Hiding the marker, flagging death and switching off the water ring happen only when a
        // marker exists; otherwise Update keeps running for a dead kraken.
        if (shipPoint != null) {
            SetVisible(false);
            shipPoint.show = false;
            bIsDead = true;
            if (waterRing != null) {
                waterRing.active = false;
            }
        }
        krakenEntity.animation.Play("killed", PlayMode.StopAll);

        DieEffect();
        SoundManager.PlayOnce(dieSound);
    }

    public void ShowDown() {
        if (effectUnderWater != null) {
            effectUnderWater.emit = false;
        }
		krakenEntity.animation.Play("down", PlayMode.StopAll);
        // Delays the splash by one second. It is invoked by name, so renaming DownEffect breaks it
        // silently.
        Invoke("DownEffect", 1f);
    }

    void DownEffect() {
        // The effect spawns 30 units ahead along the kraken's facing.
        Utils.NewInstantiate(effectDown, effectDownLow, forward * 30 + position, Quaternion.identity);
    }

	void DieEffect() {
        if (effectUnderWater != null) {
            effectUnderWater.emit = false;
        }
        if (effectDie != null) {
            Utils.NewInstantiate(effectDie, effectDieLow, position, Quaternion.identity);
        }
	}

    public void ShowUp() {
        if (effectUnderWater != null) {
            effectUnderWater.emit = true;
        }
		krakenEntity.animation.Play("up", PlayMode.StopAll);
        krakenEntity.animation.PlayQueued("idle");

        SoundManager.PlayOnce(moaningSound);
    }

    public void ShowShot() {
        krakenEntity.animation.Play("shoot", PlayMode.StopAll);
        krakenEntity.animation.PlayQueued("idle");
    }

    public void ShowKick() {
        krakenEntity.animation.Play("hit", PlayMode.StopAll);
        krakenEntity.animation.PlayQueued("idle");
    }

    /// <summary>
    /// Serializable, so the bob settings can be set in the Unity inspector; Wavering reads it every
    /// frame.
    /// </summary>
    [System.Serializable]
    public class WaveringConfig {
        public float ratio = 0.1f;
        public float speed = 2f;
    }

    public WaveringConfig wavering = null;

    void Wavering() {
        // With ratio 0.1 and speed 2, the height swings ±0.1 and z swings ±0.2, giving a tilt of
        // up to ±0.4° about the left axis every π seconds. Cosine against sine puts the tilt a
        // quarter cycle ahead of the bob.
        float z = Mathf.Cos(Time.time * wavering.speed) * wavering.ratio * 2f;

        Vector3 pos = krakenEntity.localPosition;
        pos.y = Mathf.Sin(Time.time * wavering.speed) * wavering.ratio;
        krakenEntity.localPosition = pos;
        krakenEntity.localRotation = Quaternion.AngleAxis(z * 2, Vector3.left);
    }
}
