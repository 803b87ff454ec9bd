/*
 * Broadcasts OnPlayerDied through Messenger when this object collides with, or is hit by particles
 * from, an object on the layer named Enemy.
 */
using UnityEngine;

public class PlayerCollisionLogic : MonoBehaviour
{
    private void Start()
    {
    }

    public void OnCollisionEnter2D(Collision2D coll)
    {
        if (LayerMask.LayerToName(coll.gameObject.layer) == "Enemy") {
            Messenger.Invoke("OnPlayerDied");
        }
    }

    public void OnParticleCollision(GameObject other)
    {
        if(LayerMask.LayerToName(other.layer) == "Enemy") {
            Messenger.Invoke("OnPlayerDied");
        }
    }
}
