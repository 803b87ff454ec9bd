/*
 * Moves an enemy back and forth between its start and start plus point with a looping DOTween
 * sequence. The sequence speeds up when a forward raycast finds the player. The end of each leg
 * flips the facing direction, clears detection and restores normal speed, all through the
 * inherited EnemyInfo.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class BadHeadController : EnemyBehaviour
{
    public Vector3 point;
    public float speed = 2;
    public float speedScale = 2;
    public LayerMask collisionMask;

    private Vector3 startPosition;
    private Sequence movement;
    private float detectionDistance;

    void Awake()
    {
        Messenger.RegisterAll(this);

        // point is an offset from the start position, and an x of exactly zero counts as Left.
        info.direction = point.x > 0 ? Direction.Right : Direction.Left;
    }

    void Start()
    {
        StartCoroutine(UpdateMovement());
    }

    private IEnumerator UpdateMovement() {
        // point is read only after this wait, so other components can still rewrite it during the
        // first frame.
        yield return new WaitForEndOfFrame();
        detectionDistance = Vector2.Distance(transform.position, point + transform.position);

        // Each leg takes the length of point divided by speed. For example, point (6, 0) with
        // speed 2 gives 3 seconds per leg, and the sequence then loops forever.
        float time = detectionDistance / speed;

        startPosition = transform.position;
        movement = DOTween.Sequence().
            Append(transform.DOMove(point + transform.position, time).SetEase(Ease.InOutSine).OnComplete(OnPathCompleted)).
            Append(transform.DOMove(startPosition, time).SetEase(Ease.InOutSine).OnComplete(OnPathCompleted)).SetLoops(-1);
    }

    void OnPathCompleted()
    {
        movement.timeScale = 1;
        info.Miss();

        if (info.direction == Direction.Left) {
            info.ChangeDirection(Direction.Right);
        } else if (info.direction == Direction.Right) {
            info.ChangeDirection(Direction.Left);
        }
    }

    void Update()
    {
        RaycastHit2D hit = new RaycastHit2D();
        if (info.direction == Direction.Right) {
            hit = Physics2D.Raycast(transform.position + new Vector3(0f, -0.25f, 0f), Vector2.right, detectionDistance, collisionMask);
        }
        if (info.direction == Direction.Left) {
            hit = Physics2D.Raycast(transform.position + new Vector3(0f, -0.25f, 0f), Vector2.left, detectionDistance, collisionMask);
        }
        // With Direction.None no ray is cast and the default hit counts as false. If detection is
        // switched off, the speed-up is skipped as well.
        if(!hit || !info.detection) {
            return;
        }
        if (hit.transform.tag == "Player") {
            movement.timeScale = speedScale;
            info.Detect();
        }

    }

    void OnCollisionEnter2D(Collision2D coll)
    {
        if (coll.gameObject.tag == "Player") {
            info.Attack();
        }
    }

}
