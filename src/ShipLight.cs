/*
 * Shows two plane objects at a ship and tints them red for a moment when the ship is hit. The
 * player's light follows the scenario's hero ship and registers with it through AssignLight, so
 * Ship.OnHit can call FlashRed. It also follows the hero view's bHoverVisible, which blinks during
 * invincibility. Other lights clone their own planes and follow this object. LateUpdate also spins
 * the first plane, repeats a scale pulse while the hero carries a DelayedShootFeature, and
 * restores the tint redTime seconds after a flash.
 */
using UnityEngine;

public class ShipLight : MonoBehaviour
{
    public float redTime = 0.3f;

    private const string colorName = "_TintColor";
    private const float ROT_SPEED = 50.0f;
    public Vector3 Offset;
    private Vector3 AllyOffset;
    public GameObject firstPlane;
    float rot = 0f;
    public GameObject secondPlane;

    public bool bIsPlayer = false;
    ShipView view = null;
    float fTimeToInstantWeapon;
    bool bInstantWeapon = false;
    Ship heroShip;

    Color originalColor;
    Color redColor;
    bool bIsHit;
    float timer;

    void Start()
    {
        // Shifts the assigned second plane down 0.2 units in its own local space.
        secondPlane.transform.Translate(0.0f, -0.2f, 0.0f);

        if( bIsPlayer == false )
        {
            // Non-player lights replace the referenced planes with their own clones, scaled to 4
            // and 2.5.
            firstPlane = (GameObject) Instantiate( firstPlane, gameObject.transform.position, Quaternion.identity );
            secondPlane = (GameObject) Instantiate( secondPlane, gameObject.transform.position, Quaternion.identity );

            firstPlane.transform.localScale = new Vector3( 4.0f, 4.0f, 4.0f );
            secondPlane.transform.localScale = new Vector3( 2.5f, 2.5f, 2.5f );
        }

        // The player's light registers itself with the hero ship, which sends it FlashRed calls.
        if (bIsPlayer && Scenario.current.heroShip != null)
        {
            heroShip = Scenario.current.heroShip;
            heroShip.AssignLight( this );
            view = heroShip.GetComponent<ShipView>();
        }

        // The red keeps the original alpha, so a flash changes only the colour. Reading
        // renderer.material gives each renderer its own material instance.
        originalColor = firstPlane.renderer.material.GetColor( colorName );
        redColor = new Color( 0.8f, 0.1f, 0.1f, originalColor.a );
    }

    void LateUpdate()
    {
        if (bIsPlayer)
        {
            // The hero may appear after Start, so registration is retried here every frame until
            // it succeeds.
            if (heroShip == null && Scenario.current.heroShip != null)
            {
                heroShip = Scenario.current.heroShip;
                heroShip.AssignLight( this );
            }

            if ( Scenario.current != null && Scenario.current.heroShip != null )
            {
                // The second plane ends up at the hero position plus twice Offset, because Offset
                // is added to the already offset light position.
                gameObject.transform.position = Scenario.current.heroShip.transform.position + Offset;
                firstPlane.transform.rotation = Quaternion.Euler( 0.0f, rot, 0.0f );
                secondPlane.transform.position = gameObject.transform.position + Offset;

                // The angle grows by 50 degrees per second without bound, and Quaternion.Euler
                // wraps it.
                rot += ROT_SPEED * Time.deltaTime;

                if (view != null)
                {
                    firstPlane.renderer.enabled = view.bHoverVisible;
                    secondPlane.renderer.enabled = view.bHoverVisible;
                }
                else
                {
                    // Picks up the view when Start ran before the hero ship existed.
                    view = Scenario.current.heroShip.view;
                }
            }
        }
        else
        {
            firstPlane.renderer.enabled = true;
            secondPlane.renderer.enabled = true;

            Vector3 off = gameObject.transform.position + Offset;

            secondPlane.transform.position = off;

            // For other ships the first plane sits 0.4 units above the second.
            off.y += 0.4f;

            firstPlane.transform.position = off;
            firstPlane.transform.rotation = Quaternion.Euler( 0.0f, rot, 0.0f );

            rot += ROT_SPEED * Time.deltaTime;
        }        
         

        // The flag is cleared when the pulse ends, so the 2.5 s pulse starts again on the next
        // frame for as long as the hero has the component.
        if (Scenario.current.heroShip != null && Scenario.current.heroShip.GetComponent<DelayedShootFeature>() != null && bInstantWeapon == false)
        {
            fTimeToInstantWeapon = 2.5f;
            bInstantWeapon = true;
        }

        if (bInstantWeapon == true )
        {
            fTimeToInstantWeapon -= Time.deltaTime;

            float fTime = 2.5f;
            float fAnimTime = 0.3f;
            float fScale = 2.0f;

            // With a scale of 2: during the first 0.3 s the scale rises linearly from 2 to 6. Over
            // the remaining 2.2 s it falls as 6 - 4 * r^3, where r goes from 0 to 1, so halfway
            // (timer 1.1) it is 6 - 4 * 0.125 = 5.5. At the end it is set to exactly 2.
            if ( fTimeToInstantWeapon < 0.0f )
            {
                firstPlane.transform.localScale = Vector3.one * fScale;

                bInstantWeapon = false;
            }
            else if (fTimeToInstantWeapon > fTime - fAnimTime)
            {
                firstPlane.transform.localScale = Vector3.one * fScale + Vector3.one * fScale * 2.0f * ( (fTime - fTimeToInstantWeapon) / fAnimTime );
            }
            else
            {
                firstPlane.transform.localScale = Vector3.one * fScale * 3.0f - Vector3.one * fScale * 2.0f * Mathf.Pow( (fTime - fAnimTime - fTimeToInstantWeapon) / (fTime - fAnimTime), 3.0f);                
            }
        }

        if ( bIsHit == true )
        {
            // The timer counts from the last FlashRed. The colour is restored on the first frame
            // it reaches redTime.
            if ( timer >= redTime )
            {
                firstPlane.renderer.material.SetColor( colorName, originalColor );
                secondPlane.renderer.material.SetColor( colorName, originalColor );

                bIsHit = false;
            }

            timer += Time.deltaTime;
        }
    }

    public void HideLight()
    {
        // Disabling the component stops LateUpdate, so the planes no longer follow, spin or get
        // re-enabled.
        enabled = false;

        if (firstPlane != null)
        {
            firstPlane.renderer.enabled = false;
        }
        if (secondPlane != null)
        {
            secondPlane.renderer.enabled = false;
        }
    }

    public void FlashRed()
    {
        firstPlane.renderer.material.SetColor( colorName, redColor );
        secondPlane.renderer.material.SetColor( colorName, redColor );

        bIsHit = true;
        // Resetting the timer means a hit during a flash keeps the planes red for another full
        // redTime.
        timer = 0.0f;
    }
}
