/*
 * Reacts to the slider's EnemyInfo events. Detection stretches it vertically and starts the move
 * particles, and a miss restores its scale and stops them.
 */
using UnityEngine;
using DG.Tweening;

public class BadSliderAnimation : MonoBehaviour
{
    public BadSliderController controller;
    public ParticleSystem movePaticle;


    void Start()
    {
        controller.info.onDetect += OnPlayerDetected;
        controller.info.onMiss += OnPlayerMissed;
    }

    void OnPlayerDetected()
    {
        transform.DOScale(new Vector3(0.9f, 1.1f, 1f), 0.25f);
        movePaticle.Play();
    }

    void OnPlayerMissed()
    {
        transform.DOScale(Vector3.one, 0.25f);
        movePaticle.Stop();
    }
}
