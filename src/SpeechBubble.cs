/*
 * Blinks a bubble by setting its material alpha to 0 or 1 on a counted rhythm. Update advances
 * timer once every checkTriggerDelay frames, hides the bubble on steps 1 and 3 and shows it
 * otherwise. When timer reaches lifeTime, both counters restart the cycle.
 */
using UnityEngine;

public class SpeechBubble : AObject {
	
    public int lifeTime = 5;
    private int timer = 0;
    private int tick = 0;
    private int checkTriggerDelay;
    private Material material;
	
    void Awake()
    {
        // Cached once, so Show and Hide change this renderer's material without fetching it every
        // frame.
        material = gameObject.renderer.material;
    }

	// Use this for initialization
	void Start () {
        // With a 0.02 s fixed step this is 25. It counts Update calls, not fixed steps, and must
        // be positive because it is used as a modulo divisor.
        checkTriggerDelay = Mathf.RoundToInt(0.5f / Time.fixedDeltaTime);
	}
	
	// Update is called once per frame
    void Update()
    {
        // With lifeTime 0 or less nothing runs, and the alpha stays as it was.
        if (timer < lifeTime)
        {
            // With lifeTime 5 and a delay of 25: frame 0 hides, 25 shows, 50 hides, and 75 and 100
            // show. Both counters then reset, and the next frame hides again.
            if (tick++ % checkTriggerDelay == 0)
            {
                timer++;
                if (timer == 1 || timer == 3)
                {
                    Hide();
                }
                else
                {
                    Show();
                }
            }
            if (timer >= lifeTime)
            {
                timer = 0;
                tick = 0;
            }
        }
    }

    public void Show()
    {
        var materialColor = material.color;
        // Only the alpha changes; the color's RGB values are kept.
        materialColor.a = 1;
        material.color = materialColor;
    }

    public void Hide()
    {
        var materialColor = material.color;
        materialColor.a = 0;
        material.color = materialColor;
    }
}
