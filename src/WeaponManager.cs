/*
 * Fires bullets from child transforms on a timer, taking speed, damage and penetration from
 * parallel tables indexed by weaponType. Init must run first so the prefabs come from the scene's
 * Container. Shoot sends types below 5 to a cooldown shot that needs a positive controller, and
 * type 5 to a boss pattern.
 */
using UnityEngine;

//Nembak !

public class WeaponManager : MonoBehaviour
{
	float chargeTimer; float timer;
	int weaponType;
	GameObject[] BulletPrefabs = new GameObject[6];
	int[] weaponSpeeds = new int[] { 60, 60, 100, 60, 30, 20 };
	int[] weaponDamages = new int[] { 1, 2, 1, 3, 5, 2 };
	bool[] weaponPenetrations = new bool[6];

	/// <summary>
	/// The boss cycle counts down from 2 seconds and only fires during its final second.
	/// </summary>
	float bossShootAnimation = 2;

	public void Init(float chargeTimer, int weaponType)
	{
		this.BulletPrefabs = FindObjectOfType<Container>().BulletPrefabs;

		this.chargeTimer = chargeTimer;
		this.weaponType = weaponType;
	}

	void MakeBullet(int slot, Quaternion rot)
	{
		GameObject bullet = Instantiate(BulletPrefabs[this.weaponType], this.transform.GetChild(slot).position, rot);
		bullet.GetComponent<Bullet>().Init(this.weaponSpeeds[this.weaponType], this.weaponDamages[this.weaponType], this.weaponPenetrations[this.weaponType]);

		this.gameObject.GetComponent<AudioSource>().Play();
	}

	void BossShoot(float controller)
	{
		// Resetting timer to 0 makes the first burst of the next firing window come out
		// immediately.
		if (bossShootAnimation <= 0)
		{
			bossShootAnimation = 2;
			timer = 0;
		}
		else if (bossShootAnimation > 0)
		{
			bossShootAnimation -= Time.deltaTime;
		}

		if (bossShootAnimation < 1)
		{
			if (timer <= 0)
			{
				// With a 0.2 second gap, the one-second window yields about five two-bullet
				// bursts, each spread randomly 45 degrees either side of straight down.
				timer = 0.2f;
				MakeBullet(0, Quaternion.Euler(0, 0, 180 + Random.Range(-45, 45)));
				MakeBullet(1, Quaternion.Euler(0, 0, 180 + Random.Range(-45, 45)));
			}
			else if (timer > 0)
			{
				timer -= Time.deltaTime;
			}
		}
	}

	void EnemyShoot(float controller)
	{
		// With chargeTimer 0.5, shots come at most twice per second, and the timer keeps counting
		// down even when controller is zero.
		if (timer <= 0 && controller > 0)
		{
			MakeBullet(0, this.transform.GetChild(0).rotation);

			timer = chargeTimer;
		}
		else if (timer > 0)
		{
			timer -= Time.deltaTime;
		}

	}

	public void Shoot(float controller)
	{

		if (this.weaponType < 5)
		{
			EnemyShoot(controller);
		}
		else if (weaponType == 5)
		{
			BossShoot(controller);

			Debug.Log("Boss SHOT");
		}


	}
}
