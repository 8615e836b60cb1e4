/*
 * Tracks hit points and shield for ships. The isPlayer code picks the role: 0 regular enemy, 1
 * player, 2 boss. Init must run first: it fetches sounds and prefabs from the Container and, for
 * the player, attaches a shield sprite. Update regenerates the player's shield and calls Kill once
 * health drops below 1. Kill spawns debris, awards score and counts a kill for LevelManager, or,
 * for the player, sets the game-over flag.
 */
using UnityEngine;

public class Health : MonoBehaviour
{

    public float health;
    public float shield;
    float shieldLoadTime, maxShield;
    GameObject shieldSprite, ShipWastePrefab, FlamePrefab, ShieldPrefab;
    AudioSource shieldSound, hitSound;
    float shieldLoad;
    float isPlayer;

    public void Init(float health, float maxShield, float shieldLoadTime, int isPlayer)
    {
        this.health = health;
        this.maxShield = maxShield;
        this.shieldLoadTime = shieldLoadTime;
        this.isPlayer = isPlayer;

        shieldLoad = shieldLoadTime;
        shield = maxShield;

        shieldSound = FindObjectOfType<Container>().shieldSound;
        hitSound = FindObjectOfType<Container>().hitSound;
        ShipWastePrefab = FindObjectOfType<Container>().ShipWastePrefab;
        FlamePrefab = FindObjectOfType<Container>().FlamePrefab;

        if (isPlayer == 1)
        {
            ShieldPrefab = FindObjectOfType<Container>().ShieldPrefab;
            // The shield sprite is parented to the ship and placed at local z 1.
            shieldSprite = Instantiate(ShieldPrefab, transform.position, transform.rotation);
            shieldSprite.transform.parent = transform;
            shieldSprite.transform.localPosition = new Vector3(0, 0, 1);
        }
        
    }

    public void DecreaseHP(int damage, bool penetration)
    {
        if (penetration == false)
        {
            // Any remaining shield soaks the whole hit, whatever the damage. With shield 2 and
            // damage 5, shield becomes 1 and health is unchanged.
            if (shield > 0)
            {
                shield -= 1;
                shieldSound.Play();
                if (shield <= 0)
                {
                    // The sprite is removed when the shield empties. ManageShield creates a new
                    // one when the first point returns.
                    Destroy(shieldSprite);
                }
            }
            
            else
            {
                health -= damage;
                hitSound.Play();
            }
        }
        else
        {
            // A penetrating hit skips the shield entirely.
            health -= damage;
            hitSound.Play();
        }
    }

    void Kill()
    {
        if (isPlayer == 0)
        {
            // Regular enemies leave wreckage and flames and award 50 score.
            Instantiate(ShipWastePrefab, transform.position, transform.rotation);
            Instantiate(FlamePrefab, transform.position, transform.rotation);
            FindObjectOfType<GlobalExec>().ScoreManager(50f);
            FindObjectOfType<LevelManager>().AddRequirement();
            Destroy(this.gameObject);
        }
        else if (isPlayer == 1)
        {
            FindObjectOfType<GlobalExec>().gameOverBool = true;
            Destroy(this.gameObject);
        }
        else if (isPlayer == 2)
        {
            // A boss scatters 21 wrecks at whole-number offsets from -3 to 2, awards 500 score and
            // counts as one kill.
            for (int i = 0; i < 21; i++)
            {
                Instantiate(ShipWastePrefab, transform.position + new Vector3(Random.Range(-3, 3), Random.Range(-3, 3)), transform.rotation);
            }
            FindObjectOfType<GlobalExec>().ScoreManager(500f);
            FindObjectOfType<LevelManager>().AddRequirement();
            Destroy(this.gameObject);
        }
    }

    void ManageShield()
    {
        if (isPlayer == 1)
        {
            // Example with maxShield 2 and shieldLoadTime 3: an empty shield regains one point
            // roughly every 3 seconds and is full after about 6.
            if (shieldLoad <= 0 && shield < maxShield)
            {
                if(shield == 0)
                {
                    shieldSprite = Instantiate(ShieldPrefab, transform.position, transform.rotation);
                    shieldSprite.transform.parent = transform;
                    shieldSprite.transform.localPosition = new Vector3(0, 0, 1);
                }
                shield++;
                shieldLoad = shieldLoadTime;
            }
            else if (shield < maxShield)
            {
                shieldLoad -= Time.deltaTime;
            }
        }
        
    }
    void Update()
    {
        ManageShield();
        // A fractional health below 1 already counts as destroyed.
        if (health < 1)
        {
            Kill();
        }
    }
}
