using UnityEngine;

/// <summary>
/// An enemy's health. Each enemy counts itself into LevelTargetCount, and counts itself out once, when
/// its health first reaches 0.
/// </summary>
public class v_SpriteHealth : MonoBehaviour
{
	private void Awake()
	{
		GlobalGameHandler.LevelTargetCount++;
	}

	public void DamageOnBullet(float damage)
	{
		Damage(damage);
	}

	public void DamageOnCar(float damage)
	{
		Damage(damage);
	}

	private void Damage(float damage)
	{
		if (currentHealth <= 0f)
		{
			return;
		}
		currentHealth -= damage;
		if (currentHealth <= 0f)
		{
			GlobalGameHandler.LevelTargetCount--;
			gameObject.SetActive(false);
		}
	}

	public float currentHealth = 100f;
}
