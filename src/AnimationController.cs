/*
 * Pairs a Controller2D with a SkeletonAnimation on one object, and RequireComponent adds both if
 * missing. The public input, velocity and direction fields are not read anywhere in this class.
 */
using UnityEngine;
using Spine.Unity;

[RequireComponent(typeof(Controller2D))]
[RequireComponent(typeof(SkeletonAnimation))]
public class AnimationController : MonoBehaviour
{
    Controller2D controller2D;
    SkeletonAnimation skeletonAnimation;


    //control
    public int lowLevelInput;
    public Vector2 velocity;
    public bool down;
    public bool left;
    public bool right;

    //animaiton
    public int direction;

    private void Awake()
    {
    }

    private void FixedUpdate()
    {

    }
}
