/*
 * Draws a hitscan beam with a LineRenderer that BeamC adds to the player, so BeamC must run before
 * Shoot. Shoot runs once per frame with an input value. It fires when the input is positive and
 * timer is at least 1, then sets timer to rechargeTimer. While timer is below 1, each call counts
 * it up by one, so a recharge value of -30 blocks firing for 31 frames. During that wait the cast
 * counter decides whether the beam stays drawn or collapses to the muzzle.
 */
using UnityEngine;

public class Beam : MonoBehaviour
{
    public int rechargeTimer;
    int timer = 0;
    int castTimer = -60;
    LineRenderer beamLight;
    int cast;
    Vector3 beamLenght;
    Transform player;

    public void BeamC(GameObject player, int rechargeTimer, int slot)
    {
        beamLight = player.AddComponent<LineRenderer>();
        beamLight.useWorldSpace = true;
        beamLight.SetWidth(1, 1);
        // The child at index slot is the muzzle that every ray and line point starts from.
        this.player = player.transform.GetChild(slot);
        this.rechargeTimer = rechargeTimer;
        beamLenght = this.player.transform.position;
        beamLight.SetPosition(0, this.player.transform.position);
        beamLight.SetPosition(1, this.player.transform.position);
    }

    public void Shoot(float controller)
    {
        if (controller > 0 && timer >= 1)
        {
            // The ray follows the up direction of the object holding this component, not the
            // muzzle's own rotation.
            RaycastHit2D hit = Physics2D.Raycast(player.transform.position, transform.up);
            if (hit.collider != null)
            {
                beamLight.SetPosition(0, player.transform.position);
                // Offset runs from the muzzle to the hit point.
                beamLenght = hit.transform.position - player.transform.position;
                beamLight.SetPosition(1, player.transform.position + beamLenght);
                Debug.Log("Beam");
                Debug.Log(player.transform.position.ToString());
                Debug.Log(hit.collider.gameObject.name.ToString());
                timer = rechargeTimer;
            }
            else
            {
                timer = rechargeTimer;
                beamLight.SetPosition(0, player.transform.position);
                // Only y is set on a miss, so x keeps whatever offset the previous shot left.
                beamLenght.y = 200f;
                beamLight.SetPosition(1, player.transform.position + beamLenght);
                Debug.Log("BeamMiss");
            }
        }
        else if (timer < 1)
        {
            timer++;
            // While cast is below 1, the beam is redrawn to the last offset and cast counts up.
            // When cast reaches 1, the line collapses onto the muzzle and cast drops back to
            // castTimer (-60).
            if (cast >= 1)
            {
                beamLight.SetPosition(1, player.transform.position);
                beamLight.SetPosition(0, player.transform.position);
                cast = castTimer;
            }
            else
            {
                beamLight.SetPosition(1, player.transform.position + beamLenght);
                beamLight.SetPosition(0, player.transform.position);
                cast++;
            }
        }
    }
}
