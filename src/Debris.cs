/*
 * Scrap that falls and spins. When it touches the Player-tagged object it adds 10 scrap to
 * ShopManager and 10 score, then removes itself.
 */
using UnityEngine;

public class Debris : MonoBehaviour
{
    float speed;
    Transform Rot;

    void Start()
    {
        // The integer Range excludes its upper bound, so the downward speed is a whole number from
        // -60 to -21 per second.
        speed = UnityEngine.Random.Range(-60,-20);
    }

    // Update is called once per frame
    void Update()
    {
        transform.position += new Vector3(0,speed)*Time.deltaTime;
        transform.Rotate(0,0,180*Time.deltaTime);

    }
    void OnCollisionEnter2D(Collision2D coll)
    {
        if (coll.gameObject.tag == "Player")
        {
            FindObjectOfType<ShopManager>().scrap += 10;
            FindObjectOfType<GlobalExec>().ScoreManager(10f);
            Destroy(this.gameObject);
        }
    }
}
