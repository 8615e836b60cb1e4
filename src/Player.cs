/*
 * Controls the player ship. Init stores the speed, adds a WeaponManager with the given charge
 * timer and weapon, and initialises Health in the player role. Each Update moves the ship from the
 * Horizontal and Vertical axes inside a bounded area, then fires using the Weapon1 axis.
 */
using UnityEngine;

public class Player : MonoBehaviour
{
    float speed;
    Vector3 normalization;
    WeaponManager Weapon;



    void Shoot()
    {
        Weapon.Shoot(Input.GetAxis("Weapon1"));
    }
    public void Init(float speed, float chargeTimer, int weapon, float health, float maxshield, float shieldLoad)
    {
        this.speed = speed;
        Weapon = this.gameObject.AddComponent<WeaponManager>();
        Weapon.Init(chargeTimer, weapon);

        this.gameObject.GetComponent<Health>().Init(health,maxshield,shieldLoad,1);

    }

    void Move()
    {
        if (Input.GetAxis("Horizontal") != 0)
        {
            if (transform.position.x <= 65 && transform.position.x > -65)
            {
                transform.position += new Vector3(Time.deltaTime * speed * Input.GetAxis("Horizontal"), 0);
            }
        }
        if (Input.GetAxis("Vertical") != 0)
        {
            // Vertical input moves at a fixed 20 units per second, only while y is between -46 and
            // -10.
            if (transform.position.y < -10 && transform.position.y > -46)
            {
                transform.position += new Vector3(0, Time.deltaTime * 20 * Input.GetAxis("Vertical"));
            }
        }
        if (transform.position.y != -43)
        {
            // Each frame the ship drifts toward y = -43 by the remaining distance times the frame
            // time. For example, at y = -33 and 60 fps it moves about 0.17 down.
            normalization = (new Vector3(transform.position.x, -43) - transform.position) * Time.deltaTime;
            transform.position += normalization;

        }
        if (transform.position.x < -65)
        {
            // Pulling toward -62 rather than -65 brings x back into the range where horizontal
            // input works again.
            normalization = (new Vector3(-62, transform.position.y) - transform.position) * Time.deltaTime;
            transform.position += normalization;
        }
        else if (transform.position.x > 65)
        {
            normalization = (new Vector3(62, transform.position.y) - transform.position) * Time.deltaTime;
            transform.position += normalization;
        }

    }

    void Shield()
    {

    }
    void Update()
    {
        Move();
        Shoot();
    }
}
