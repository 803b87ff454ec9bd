/*
 * Fits a generated BadHead to its surroundings. It randomly enables detection, then picks a flight
 * distance toward the ground ahead. It deactivates the enemy when room is short, when the ray hits
 * another enemy, or when the player is in its path.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(BadHeadController))]
[DefaultExecutionOrder(-1)]
public class BadHeadForGenerator : MonoBehaviour
{
    public LayerMask groundMask;
    public LayerMask mask;
    public float minDistance = 6;

    private void Awake()
    {

        // Detection is on only when the roll exceeds 0.75, about one time in four.
        GetComponent<BadHeadController>().info.detection = Random.Range(0f, 1f) > 0.75f;
    }

    IEnumerator Start()
    {
        yield return new WaitForEndOfFrame();


        Vector2 dir = GetComponent<BadHeadController>().point.x > 0 ? Vector2.right : Vector2.left;

        RaycastHit2D groundRay = Physics2D.Raycast(transform.position, dir, Mathf.Infinity, groundMask);
        float groundDistance = groundRay.distance;
        // A missed ray reports distance 0, which is below minDistance, so the tag check is
        // skipped.
        if (groundDistance < minDistance || groundRay.transform.tag == "Enemy") {
            gameObject.SetActive(false); yield break;
        }

        float mean = groundDistance - 1f;
        float sigma = mean / 2f;
        float random = ExtendedRandom.NextGaussian(mean, sigma);

        // Draws above mean are mirrored below it. For example, ground 11 gives mean 10, so a draw
        // of 13 becomes 7. Results under minDistance fall back to mean.
        float flyingDistance = (random > mean) ? mean * 2 - random : random;
        flyingDistance = (flyingDistance < minDistance) ? mean : flyingDistance;

        RaycastHit2D ray = Physics2D.Raycast(transform.position, dir, flyingDistance, mask);
        GetComponent<BadHeadController>().point = flyingDistance * dir;

        if(ray && ray.transform.tag == "Player") {
            gameObject.SetActive(false);
        } else {
            enabled = false;
        }
    }
}
