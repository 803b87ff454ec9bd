/*
 * On start, casts along mask to the left and right, out to the player's distance, and deactivates
 * the slider when a ray reaches the player. Otherwise this component disables itself. An object
 * tagged Player must exist when Start runs.
 */
using UnityEngine;

[RequireComponent(typeof(BadSliderController))]
public class BadSliderDestroyer : MonoBehaviour
{
    public LayerMask mask;
    void Start()
    {
        GameObject player = GameObject.FindGameObjectWithTag("Player");

        RaycastHit2D left = Physics2D.Raycast(transform.position, Vector2.left, Vector2.Distance(player.transform.position, transform.position), mask);
        RaycastHit2D right = Physics2D.Raycast(transform.position, Vector2.right, Vector2.Distance(player.transform.position, transform.position), mask);
                    
        if (left && left.transform.tag == "Player") {
            gameObject.SetActive(false);
        }
        if (right && right.transform.tag == "Player") {
            gameObject.SetActive(false);
        } else {
            enabled = false;
        }
    }
}
