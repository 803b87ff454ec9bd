/*
 * A physics-driven enemy that slides toward a player it can see on either side and brakes
 * otherwise. Each physics step reads the Rigidbody2D velocity and pushes along the facing
 * direction. It then clamps x to plus or minus speed and writes the velocity back. While down is
 * set, horizontal motion is frozen.
 */
using UnityEngine;

public class BadSliderController : EnemyBehaviour
{
    public float dump;
    public float runAcceleration;
    public LayerMask target;

    Rigidbody2D rb2D;
    public bool down;

    public float speed = 6;

    void Start()
    {
        rb2D = GetComponent<Rigidbody2D>();
    }

    void FixedUpdate()
    {
        Vector3 velocity = rb2D.velocity;

        // Unmasked rays cast from one unit below the centre measure the free distance each way.
        // The target rays are then limited to those lengths, and a ray that hits nothing gives
        // length zero.
        float left = Physics2D.Raycast(transform.position - new Vector3(0f, 1f, 0f), Vector2.left).distance;
        float right = Physics2D.Raycast(transform.position - new Vector3(0f, 1f, 0f), Vector2.right).distance;

        RaycastHit2D leftHit = Physics2D.Raycast(transform.position, Vector2.left, left, target);
        RaycastHit2D rightHit = Physics2D.Raycast(transform.position, Vector2.right, right, target);
       
        if(leftHit && leftHit.transform.tag == "Player") {
            info.Detect();
            info.ChangeDirection(Direction.Left);
        }
        // If both sides see the player, Right is applied last and wins.
        if(rightHit && rightHit.transform.tag == "Player") {
            info.Detect();
            info.ChangeDirection(Direction.Right);
        }

        // With no player on either side, the enemy reports a miss and stops facing, and its x
        // speed is scaled by dump each step.
        if (!(leftHit && leftHit.transform.tag == "Player") && (!(rightHit && rightHit.transform.tag == "Player"))) {
            info.Miss();
            info.ChangeDirection(Direction.None);
            velocity.x = velocity.x * dump;
        }
        if (info.direction == Direction.Right) {
            rb2D.AddForce(new Vector2(runAcceleration, 0f));
        }
        if (info.direction == Direction.Left) {
            rb2D.AddForce(new Vector2(-runAcceleration, 0f));
        }
        if(velocity.x > speed) {
            velocity.x = speed;
        }
        if(velocity.x < -speed) {
            velocity.x = -speed;
        }
        if (down) {
            velocity.x = 0;
        }
        rb2D.velocity = velocity;
    }

    public void OnDown(bool down)
    {
        this.down = down;
    }
}
