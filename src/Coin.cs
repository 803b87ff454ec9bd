/*
 * A floating collectible. After a random delay of up to one second it bobs forever. On its first
 * contact with the player, it plays a sound if enabled, credits one coin through GameManager,
 * hides itself and plays its particles.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class Coin : MonoBehaviour
{
    public float amplitude;
    public float duration;
    public ParticleSystem die;
    public AudioSource bip;

    bool isCollected;

    private void Awake()
    {
        Messenger.RegisterAll(this);
    }

    void Start()
    {
        StartCoroutine(FlyWithDelay(Random.value));
    }

    private IEnumerator FlyWithDelay(float delay) {
        yield return new WaitForSeconds(delay);

        Vector3 amplitudeVector = new Vector3(0, amplitude, 0);
        // Shifting down by half the amplitude centres the bob on the placed position. For example,
        // amplitude 1 moves between 0.5 below and 0.5 above.
        Vector3 pos = transform.position - amplitudeVector / 2f;
        transform.position = pos;

        DOTween.Sequence().SetLoops(-1).Append(transform.DOMove(pos + amplitudeVector, duration / 2f).SetEase(Ease.InOutSine)).Append(transform.DOMove(pos, duration / 2f).SetEase(Ease.InOutSine));
    }
    
    public void OnTriggerEnter2D(Collider2D coll)
    {
        // isCollected stops a second contact from counting again.
        if(!isCollected && coll.tag == "Player") {
            if(GameManager.GetSound()) {
                bip.Play();
            }
            isCollected = true;
            GameManager.AddCoins(1);
            GameManager.SetCoinCount(GameManager.GetCoinCount() + 1);
            GetComponent<SpriteRenderer>().enabled = false;
            GetComponent<CircleCollider2D>().enabled = false;
            die.Play();

        }
    }
}
