/*
 * Reads A, D and W each frame and drives a Rigidbody2D. A downward raycast decides whether the
 * player is on the ground. The jumped and doubleJumped flags allow one jump and one mid-air jump.
 * Both flags reset only on the frame the player lands, found by comparing onGround with
 * wasOnGround from the previous frame.
 */
using UnityEngine;

public class PlayerMove : MonoBehaviour
{
    // vars
    public float moveSpeed = 10;
    public float jumpSpeed = 2;
    public float secondJumpSpeed = 1; // the speed of the second jump
    public float maxSpeed = 20;
    public float groundRaycastDistance = 7;

    public Animator anim;
    public Rigidbody2D body;
    public LayerMask groundMask;

    [Header("=== RUNTIME ===")]
    public float h;
    public bool wasOnGround = false;
    public bool onGround = false;
    public bool walking = false;
    public bool jumped = false;
    public bool doubleJumped = false;
    public Vector2 velocity;

    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // moving
        wasOnGround = onGround;

        // The ray reaches 20 units, but only hits within groundRaycastDistance count as ground.
        RaycastHit2D hit = Physics2D.Raycast(new Vector2(transform.position.x, transform.position.y), new Vector2(0, -1), 20, groundMask);
        if (hit.collider != null && hit.distance <= groundRaycastDistance)
            onGround = true;
        else onGround = false;

        // right or left movement
        h = Input.GetKey(KeyCode.A) ? -1 : (Input.GetKey(KeyCode.D) ? 1 : 0);

        if (Mathf.Abs(h) > 0)
        {
            // start walking
            if (!walking)
            {
                walking = true;
                // A small upward impulse is applied once, on the first frame of walking.
                body.AddForce(new Vector2(0, 0.5f), ForceMode2D.Impulse);
            }

            anim.SetBool("walk", true);

            body.AddForce(h * new Vector2(moveSpeed, 0), ForceMode2D.Force);

            // Flips the sprite to face the walk direction; Mathf.Sign gives -1 for left and 1 for
            // right.
            transform.localScale = new Vector3(Mathf.Sign(h), 1, 1);
        }
        else
        {
            walking = false;
            anim.SetBool("walk", false);

            if (onGround && !jumped)
            {
                // Zeroing velocity stops sliding when idle on the ground. It is skipped while a
                // jump is pending so it cannot cancel the jump impulse.
                body.velocity = new Vector2(0, 0);
            }
        }

        // called the moment that the player lands on the ground
        if (!wasOnGround && onGround)
        {
            jumped = false;
            doubleJumped = false;
        }

        // jumping
        if (!jumped)
        {
            if (Input.GetKeyDown(KeyCode.W))
            {
                body.AddForce(new Vector2(0, jumpSpeed), ForceMode2D.Impulse);
                jumped = true;
            }
        }
        else
        {
            // Once the first jump is used, one more press is allowed before landing.
            if (!doubleJumped)
            {
                if (Input.GetKeyDown(KeyCode.W))
                {
                    doubleJumped = true;
                    body.AddForce(new Vector2(0, secondJumpSpeed), ForceMode2D.Impulse);
                    jumped = true;
                }
            }
        }

        // Caps total speed, both horizontal and vertical, at maxSpeed.
        if (body.velocity.magnitude > maxSpeed)
        {
            body.velocity = Vector2.ClampMagnitude(body.velocity, maxSpeed);
        }

        // Copied into a public field so the current velocity can be seen in the inspector.
        velocity = body.velocity;
    }
}
