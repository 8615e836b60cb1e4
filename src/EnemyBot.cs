/*
 * AI for enemy ships and bosses, configured by Init from a stats array. Each Update,
 * BehavingManager spends one frame choosing a behaviour, then runs it every frame for about a
 * second. The behaviours are: return to a hover height, strafe with aim and fire, fly straight
 * down, or, for bosses, strafe and fire without aiming. DestroyManagement then removes ships that
 * leave a fixed rectangle.
 */
using UnityEngine;

public class EnemyBot : MonoBehaviour
{
    float speed, rotSpeed;
    int weaponLoaded;
 

    WeaponManager lazor;
    Transform player;
    float height;
    int strafeDir;
    float boredTimer = 20f;
    float behaviourTurn;
    int behaviour;
    float maxRot;
    float checkAngle;
    float isBoss;
    


    /// <summary>
    /// The stats indices are: 0 speed, 1 turn speed, 2 max rotation, 3 weapon charge, 4 health, 5
    /// boss flag. Regular ships get weapon 1, Health role 0 and a random whole-number hover height
    /// from 10 to 44. Bosses get weapon 5, Health role 2 and height 30.
    /// </summary>
    public void Init(float[] stats)
    {
        isBoss = stats[5];
        speed = stats[0];
        rotSpeed = stats[1];
        maxRot = stats[2];
        behaviourTurn = 0f;


        if (isBoss == 0)
        {
            lazor = this.gameObject.AddComponent<WeaponManager>();
            lazor.Init(stats[3], 1);
            height = UnityEngine.Random.Range(10, 45);
            this.gameObject.GetComponent<Health>().Init(stats[4], 0f,1f,0);
        }
        else
        {
            height = 30;
            lazor = this.gameObject.AddComponent<WeaponManager>();
            lazor.Init(stats[3], 5);
            this.gameObject.GetComponent<Health>().Init(stats[4],0f,1f,2);
        }

    }

    void DestroyManagement()
    {
        if (transform.position.x > 120f || transform.position.x < -120f || transform.position.y < -100f || transform.position.y > 200f)
        {
            Destroy(this.gameObject);
        }
    }
    void Strafe()
    {
        // A strafeDir of -2 means a direction is still to be chosen. Random.Range(-1, 2) yields
        // -1, 0 or 1, and 0 holds the ship still.
        if (transform.position.x > -60f && transform.position.x < 60f && strafeDir!=-2)
        {
            this.transform.position += transform.rotation * new Vector3(speed * strafeDir * Time.deltaTime, 0f);
        }
        else if (transform.position.x < -60f)
        {
            this.transform.position += new Vector3(speed * Time.deltaTime, 0f);
            strafeDir = 1;
        }
        else if (transform.position.x > 60f)
        {
            this.transform.position -= new Vector3(speed * Time.deltaTime, 0f);
            strafeDir = -1;
        }
        if(strafeDir == -2)
        {
            strafeDir = Random.Range(-1, 2);
        }

    }
    
    void OnBecameInvisible()
    {
        // Leaving the camera view costs 10 score.
        FindObjectOfType<GlobalExec>().ScoreManager(-10f);
        
        Destroy(this.gameObject);
    }

    void GoStraight()
    {
        {
            // At a 180-degree rotation, local up points down the screen, so the ship dives.
            transform.rotation = Quaternion.Euler(0f, 0f, 180f);
            this.transform.position += transform.rotation * new Vector3(0f, speed * Time.deltaTime);
        }
    }
    void GoBack()
    {
        this.transform.position = Vector3.MoveTowards(this.transform.position,new Vector3(0,height), speed*Time.deltaTime);
    }



    Quaternion GetAngle()
    {
        if (FindObjectOfType<GlobalExec>().gameOverBool == false)
        {
            if (player == null)
            {
                GameObject playerGO = GameObject.FindGameObjectWithTag("Player");
                if (playerGO != null)
                {
                    player = playerGO.transform;
                }
            }
            player = player.transform;
            Vector3 relative = player.position - transform.position;

            relative.Normalize();

            float angle = Mathf.Abs(Mathf.Atan2(relative.y, relative.x) * Mathf.Rad2Deg - 90);
            checkAngle = angle;
            angle += (180 - angle) * 2;
            // The turn is clamped to maxRot degrees either side of facing straight down.
            angle = Mathf.Clamp(angle, 180f - maxRot, 180f + maxRot);
            Quaternion target = Quaternion.Euler(0, 0, angle);

            return target;
        }
        else return transform.rotation;
    }

    void Aim()
    {
        // The ship turns at most rotSpeed degrees per call, not scaled by frame time.
        transform.rotation = Quaternion.RotateTowards(transform.rotation, GetAngle(), rotSpeed);

    }

    void Shoot()
    {
        // Bosses fire whenever asked. Regular ships fire only while the player lies within maxRot
        // of straight below.
        if (isBoss == 1)
        {
            lazor.Shoot(1);
        }
        else if (checkAngle > 180 - maxRot && checkAngle < 180 + maxRot)
        {
            lazor.Shoot(1);
        }
    }

    void BehavingManager()
    {
        // The choosing frame only picks a behaviour. It also sets strafeDir to -2 so the next
        // Strafe call rolls a new direction.
        if (behaviourTurn <= 0f)
        {
            strafeDir = -2;
            behaviourTurn = 1f;
            if (isBoss == 0)
            {
                // A regular ship leaves the screen when the level's kill target is met, when its
                // 20-second boredTimer runs out, when it is above its hover height, or on game
                // over.
                if (FindObjectOfType<LevelManager>().CheckLevel() == true || boredTimer < 0 || transform.position.y > height || FindObjectOfType<GlobalExec>().gameOverBool == true)
                {
                    behaviour = 2;
                }
                else if (transform.position.y < -10)
                {
                    behaviour = 0;
                }
                else
                {
                    behaviour = 1;
                }
            }
            else 
            {
                // A boss first descends to its height and then strafes and fires.
                if (transform.position.y > height)
                {
                    behaviour = 0;
                }
                else
                {
                    behaviour = 3;
                }
            }
            
        }
        else if (behaviourTurn > 0f)
        {
            if (behaviour == 0)
            {
                GoBack();
            }
            else if (behaviour == 1)
            {
                Strafe();
                Aim();
                Shoot();
            }
            else if (behaviour == 2)
            {
                GoStraight();
            }
            else if (behaviour == 3)
            {
                Strafe();
                Shoot();
            }
            behaviourTurn -= Time.deltaTime;

        }
        // boredTimer runs down every frame, whatever the current behaviour.
        boredTimer -= Time.deltaTime;
        
    }
    

    void Update()
    {
        BehavingManager();
        DestroyManagement();
    }
}
