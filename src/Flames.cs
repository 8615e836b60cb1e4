/*
 * Gives the effect a two-second life. In its last second the particle system stops emitting, and
 * at zero the object is destroyed.
 */
using UnityEngine;

public class Flames : MonoBehaviour
{
    public ParticleSystem flame;
    float life = 2f;

void KillFlame()
    {
        if (life < 1f)
        {
            flame.Stop();
        }
        if (life <= 0f)
        {
            Destroy(this.gameObject);
        }
        else
        {
            life -= Time.deltaTime;
        }
    }
    void Update()
    {
        KillFlame();
    }
}
