/*
 * Falls at 50 units per second, spins 60 degrees every frame, and is destroyed once off-screen.
 */
using UnityEngine;

public class AsteroidMove : MonoBehaviour
{
   
    void Update()
    {
        transform.position += new Vector3(0,-50)*Time.deltaTime;
        transform.Rotate(0,0,60);
    }
    void OnBecameInvisible()
    {
        Destroy(this.gameObject);
    }
}
