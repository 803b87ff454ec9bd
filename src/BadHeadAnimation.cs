/*
 * Drives a BadHead's visuals from its controller's EnemyInfo events. Detection squashes the head,
 * a miss restores its scale, an attack swaps in the collided sprite, and a direction change
 * mirrors the body.
 */
using UnityEngine;
using DG.Tweening;

public class BadHeadAnimation : MonoBehaviour
{
    public BadHeadController controller;
    public Transform body;
    public Sprite sawCollided;
    public SpriteRenderer rndr;


    void Start()
    {
        controller.info.onDirectionChanged += OnDirectionChanged;
        controller.info.onDetect += OnPlayerDetected;
        controller.info.onMiss += OnPlayerMissed;
        controller.info.onAttack += OnAttack;
    }

    void OnPlayerDetected()
    {
        transform.DOScale(new Vector3(1.1f, 0.9f, 1f), 0.25f);
    }

    void OnPlayerMissed()
    {
        transform.DOScale(Vector3.one, 0.25f);
    }

    void OnAttack()
    {
        rndr.sprite = sawCollided;
    }

    /// <summary>
    /// Left and Right each mirror the body's x scale once, so every turn flips it. None leaves the
    /// scale unchanged.
    /// </summary>
    void OnDirectionChanged(Direction direction)
    {
        Vector3 scale = body.localScale;
        if(direction == Direction.Left) {
            scale.x = -scale.x;
        }
        if (direction == Direction.Right) {
            scale.x = -scale.x;
        }
        body.localScale = scale;
    }
}
