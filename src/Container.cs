/*
 * Holds the prefab, sound and bullet references that other components fetch with FindObjectOfType.
 */
using UnityEngine;

public class Container : MonoBehaviour
{
    public GameObject EnemyPrefab, BossPrefab, ShieldPrefab, ShipWastePrefab, FlamePrefab;
    public AudioSource shieldSound, hitSound;
    public GameObject[] BulletPrefabs = new GameObject[6];
}
