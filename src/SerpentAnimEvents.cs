/*
 * Relays calls made on a child object, such as animation events, to the SerpentBot on its parent.
 * Each call looks the component up again and does nothing if the parent has none.
 */
using UnityEngine;

public class SerpentAnimEvents : MonoBehaviour
{
	public void SetState(SerpentStates state)
    {
        // Requires a parent transform, because the bot is looked up on the parent and not on this
        // object.
        SerpentBot serpent = gameObject.transform.parent.gameObject.GetComponent<SerpentBot>();
        if (serpent != null)
        {
            serpent.SetState(state);
        }
    }

    public void EnableAnimationChange(BOOLEAN state)
    {
        SerpentBot serpent = gameObject.transform.parent.gameObject.GetComponent<SerpentBot>();
        if (serpent != null)
        {
            // Only BOOLEAN.TRUE maps to true, so any other value disables the change.
            bool newState = state == BOOLEAN.TRUE;
            serpent.EnableAnimationChange(newState);
        }
    }

    public void EnableStateChange(BOOLEAN state)
    {
        SerpentBot serpent = gameObject.transform.parent.gameObject.GetComponent<SerpentBot>();
        if (serpent != null)
        {
            bool newState = state == BOOLEAN.TRUE;
            serpent.EnableStateChange(newState);
        }
    }

    public void StopShooting()
    {
        SerpentBot serpent = gameObject.transform.parent.gameObject.GetComponent<SerpentBot>();
        if (serpent != null)
        {
            serpent.StopBreathing();
        }
    }

    public void CheckHeadHit()
    {
        SerpentBot serpent = gameObject.transform.parent.gameObject.GetComponent<SerpentBot>();
        if (serpent != null)
        {
            serpent.CheckHeadHit();
        }
    }

    public void PlayDieSound()
    {
        // Plays the death sound directly and needs no SerpentBot on the parent.
        SoundManager.PlayOnce(SoundManager.Clip.SerpentDeath);
    }
}
