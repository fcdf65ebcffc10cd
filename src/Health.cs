/*
 * Tracks hit points for one object and keeps damage and healing within 0 to maxHealth. onChanged
 * receives the health fraction and the amount lost, which is negative for healing. A separate
 * HealthScore starts at maxHealth, or at 0 if Achievements.bIsHitThisLevel is set, and only falls.
 * SetInvincibility blocks damage for invincibleMaxTime seconds, counted in Update.
 */
using UnityEngine;

public class Health : MonoBehaviour
{
	private bool bIsInvincible = false;
	private float invincibleTimer = 0.0f;
	private int healthScore;
	
	public float maxHealth = 100.0f;
	public float current;
	public float lowestHealth = 100.0f;
	public float invincibleMaxTime = 5.5f;

	public event System.Action<float, float> onChanged;
	
	public int HealthScore
	{
		get {
			return healthScore;
		}
		set {
			healthScore = value;
		}
	}

	public int maxHealthBonus {
		// The cast applies to maxHealth before the multiplication, so a maxHealth of 100.7 with a
		// multiplier of 3 gives 300.
		get { return (int)maxHealth * Scenario.HealthScoreMultiplier; }
	}

	public float healthState{
		get { return current / maxHealth; }
	}
	
	public bool isDead{
		get { return current <= 0.0f; }
	}
	
	void Start()
	{
		current = maxHealth;
		lowestHealth = current;
		OnChanged(0.0f);
		
		if (!Achievements.bIsHitThisLevel)
			HealthScore = (int)maxHealth;
		else
		{
			HealthScore = 0;
			lowestHealth = 0.0f;
		}
	}
	
	void Update()
	{
		if(bIsInvincible)
		{
			invincibleTimer += Time.deltaTime;
			if(invincibleTimer >= invincibleMaxTime)
			{
				StopInvincibility();
			}
		}
	}
	
	public void Damage(float damage)
	{
		if (!bIsInvincible && !isDead)
		{
			float delta = current > damage ? damage : current;
			current -= delta;
			
			OnChanged(delta);
			
			if (current < lowestHealth)
				lowestHealth = current;

			// HealthScore drops by the full, unclamped damage, and only once current falls below
			// it. Starting from 100/100, damage 30 leaves current 70 and score 70. Damage 80 then
			// takes current to 0 and the score to -10, which is clamped to 0.
			if(current < HealthScore) {
				HealthScore -= (int)damage;
			}

			if(HealthScore < 0)
				HealthScore = 0;
		}
	}
	
	public void Restore(float health){
		if (!isDead)
		{
			// Healing is capped so current never exceeds maxHealth. Dead objects are not restored.
			float delta = current + health > maxHealth ? maxHealth - current : health;
			current += delta;
			OnChanged(-delta);
		}
	}
	
	public void ResetHealth(){
		current = maxHealth;
		OnChanged(0.0f);
	}
	
	public void ResetHealth(float health){
		maxHealth = health;
		current = maxHealth;
		OnChanged(0.0f);
	}

	protected virtual void OnChanged(float delta)
	{
		if(onChanged != null)
			onChanged(healthState, delta);
	}

	private void StopInvincibility()
	{
		bIsInvincible = false;
	}
	
	public void SetInvincibility()
	{
		bIsInvincible = true;
		invincibleTimer = 0.0f;
	}
}
