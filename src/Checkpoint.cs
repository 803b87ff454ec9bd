/*
 * A one-shot trigger. The first time any collider enters, it shows usedSprite and moves the shared
 * respawn transform to this checkpoint; later entries return early.
 */
using UnityEngine;

[RequireComponent(typeof(BoxCollider2D))]
public class Checkpoint : MonoBehaviour
{
    [SerializeField]
    private Transform respawn;
    [SerializeField]
    private Sprite usedSprite;
    [SerializeField]
    private bool used;


    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (used)
        {
            return;
        }
        // use the checkpoint
        GetComponent<SpriteRenderer>().sprite = usedSprite;
        // set the respawn to this position
        respawn.position = transform.position;
        used = true;
    }
}
