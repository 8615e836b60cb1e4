/*
 * Runs an upgrade shop between rounds. Opening it shows the prices and the current scrap, and each
 * purchase handler spends scrap to change one slot of a five-value stat array. Closing it destroys
 * the tagged player, spawns a fresh one from the prefab with those stats, hands it to GlobalExec
 * and calls StartS. If the player's health is zero or below when the shop opens, it closes at once
 * and sets game over.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShopManager : MonoBehaviour
{
	public Canvas Shop;
	public int scrap;
	/// <summary>
	/// Slot 0 is raised by OnSpeed, 1 lowered by OnReloadTime, 2 raised by OnHealth, 3 by OnShield
	/// and 4 by OnShieldLoad; the prices index order differs.
	/// </summary>
	public float[] playerStats = new float[5];
	public int[] prices = new int[5];
	public Text[] pricesBox = new Text[5];
	public Text scrapBox;
	GameObject player;
	int weapon;

	public GameObject PlayerPrefab;

	public void CloseShop()
	{
		GameObject.Destroy(GameObject.FindWithTag("Player"));
		player = Instantiate(PlayerPrefab, new Vector3(0f, -46f), Quaternion.Euler(0, 0, 0));
		player.GetComponent<Player>().Init(playerStats[0], playerStats[1], weapon, playerStats[2], playerStats[3], playerStats[4]);
		GetComponent<GlobalExec>().SetPlayer(player);
		Shop.enabled = false;
		GetComponent<GlobalExec>().StartS();
	}

	public void OpenShop()
	{
		Shop.enabled = true;

		for (int i = 0; i <= 4; i++)
		{
			pricesBox[i].text = prices[i].ToString();
		}

		scrapBox.text = scrap.ToString();

		if (GameObject.FindGameObjectWithTag("Player").GetComponent<Health>().health <= 0)
		{
			CloseShop();

			GameObject.FindObjectOfType<GlobalExec>().gameOverBool = true;
		}
	}

	public void OnHealth()
	{
		// A purchase is allowed when scrap equals the price, so scrap 10 and price 10 leaves 0.
		if (scrap - prices[0] >= 0)
		{
			playerStats[2]++;
			scrap -= prices[0];
			scrapBox.text = scrap.ToString();
		}
	}

	public void OnShield()
	{
		if (scrap - prices[1] >= 0)
		{
			playerStats[3]++;
			scrap -= prices[1];
			scrapBox.text = scrap.ToString();
		}
	}

	public void OnShieldLoad()
	{
		if (scrap - prices[2] >= 0)
		{
			playerStats[4] += 0.3f;
			scrap -= prices[2];
			scrapBox.text = scrap.ToString();
		}
	}

	public void OnReloadTime()
	{
		if (scrap - prices[3] >= 0)
		{
			playerStats[1] -= 0.02f;
			scrap -= prices[3];
			scrapBox.text = scrap.ToString();
		}
	}

	public void OnSpeed()
	{
		if (scrap - prices[4] >= 0)
		{
			playerStats[0] += 5f;
			scrap -= prices[4];
			scrapBox.text = scrap.ToString();
		}
	}
}
