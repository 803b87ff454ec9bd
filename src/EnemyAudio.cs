/*
 * Plays an enemy's attack, detect or miss clip when its EnemyInfo fires the matching event, but
 * only while GameManager reports sound on. An unassigned source is skipped.
 */
using UnityEngine;

public class EnemyAudio : MonoBehaviour
{
    public EnemyBehaviour enemyBehaviour;
    public AudioSource attack;
    public AudioSource detect;
    public AudioSource miss;

    // Start is called before the first frame update
    void Start()
    {
        // enemyBehaviour must be assigned before Start runs, since its info is read here.
        enemyBehaviour.info.onDetect += OnDetect;
        enemyBehaviour.info.onMiss += OnMiss;
        enemyBehaviour.info.onAttack += OnAttack;
    }

    void OnAttack()
    {
        if (!GameManager.GetSound()) {
            return;
        }
        if (attack != null) {
            attack.Play();
        }
    }

    void OnDetect()
    {
        if (!GameManager.GetSound()) {
            return;
        }
        if (detect != null) {
            detect.Play();
        }
    }

    void OnMiss()
    {
        if (!GameManager.GetSound()) {
            return;
        }
        if (miss != null) {
            miss.Play();
        }
    }


}
