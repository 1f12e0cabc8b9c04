/*
 * Drives a 2D player each physics step from the input axes, setting Rigidbody2D velocity directly
 * for walking, ground jumps, a one-shot mid-air dash, wall sliding and wall jumps. Bool flags gate
 * these modes, and Invoke callbacks clear them after fixed delays: 0.3 s for a dash, 0.2 s for a
 * wall jump and 5 s for the reset cooldown. A dash spends the in-cannon state and swaps the
 * sprite. That state comes back only when a spawned resetcannon object is touched. Other scripts
 * change leftrightmod and jumpHeight to alter walking and jumping.
 */
using UnityEngine;


public class bettermovement : MonoBehaviour
{
    public float leftrightmod;
    public GameObject resetcannon;
    public Sprite outofcannon;
    public Sprite incannonpic;
    /// <summary>
    /// Last step's axis values in the order Horizontal, Dash, Reset cannon, Jump; only index 3 is
    /// read, so a held Jump cannot wall jump again on every step.
    /// </summary>
    private float[] preaxis = new float[4];
    private Rigidbody2D rb;
    private BoxCollider2D coll;
    /// <summary>
    /// Sign of the last nonzero horizontal input, 1 or -1, used as the direction for dashes and
    /// wall jumps.
    /// </summary>
    private int facingright = 1;
    /// <summary>
    /// Dash availability; a dash sets it false and touching the reset object sets it true again.
    /// </summary>
    private bool incannon = true;
    private SpriteRenderer SR;
    [SerializeField] private LayerMask jumpableGround;
    [SerializeField] private LayerMask walljumpableGround;
    public float jumpHeight;
    public float speed;
    private bool isdashing;
    private bool dashagain;
    private bool iswalljumping;
    private bool isresettingcannon;

    private void Start()
    {
        coll = GetComponent<BoxCollider2D>();
        rb = GetComponent<Rigidbody2D>();
        SR = GetComponent<SpriteRenderer>(); 
    }

    private void FixedUpdate()
    {
        // Steering is skipped during a dash or wall jump so input does not overwrite their
        // velocities. Airborne speed is 65% of ground speed: speed 10 with full right input and
        // leftrightmod 0 gives 6.5 in the air and 10 on the ground.
        if (!isdashing && !iswalljumping)
        {
            float horizontal = Input.GetAxis("Horizontal");
            if(horizontal > 0)
            {
                facingright = 1;
            }else if(horizontal < 0)
            {
                facingright = -1;
            }
            if(!IsGrounded())
            {
                rb.velocity = new Vector2((horizontal * speed*0.65f)+leftrightmod, rb.velocity.y);
            }else
            {
                rb.velocity = new Vector2((horizontal * speed)+leftrightmod, rb.velocity.y);
            }


        }
        // A dash needs the button fully pressed, the player airborne, dashagain (re-armed only on
        // landing) and incannon. Gravity is zeroed so the fixed velocity holds until stopdashing
        // runs.
        if (Input.GetAxis("Dash") == 1 && !isdashing && dashagain && !IsGrounded() && incannon)
        {
            isdashing = true;
            SR.sprite = outofcannon;
            incannon = false;
            rb.gravityScale = 0;
            // Jump held gives a diagonal of 40 sideways and 35 up, horizontal input under 0.5
            // gives straight up, and anything else gives 40 sideways.
            if(Input.GetAxis("Jump") == 1)
            {
                rb.velocity = new Vector2(40f * facingright, 35);
            }else if (Mathf.Abs(Input.GetAxis("Horizontal")) < 0.5)
            {
                rb.velocity = new Vector2(0, 35);
            }else
            {
                rb.velocity = new Vector2(40f * facingright, 0);
            }
            Invoke("stopdashing", 0.3f);
            preaxis[1] = Input.GetAxis("Horizontal");
        }
        if (!isresettingcannon && Input.GetAxis("Reset cannon") == 1 && !incannon)
        {
            // Spawns the reset object 11 units above the player; the flag blocks another spawn
            // until resetcannontime clears it.
            isresettingcannon = true;
            Instantiate(resetcannon, new Vector3(gameObject.transform.position.x,gameObject.transform.position.y+11f,gameObject.transform.position.z), Quaternion.identity);
            Invoke("resetcannontime", 5);
        }
        Debug.Log(IsGrounded());
        // Landing clears the dash state and re-arms the dash. A ground jump replaces the whole
        // velocity, so horizontal speed is zero until the next step's steering.
        if (IsGrounded())
        {
            dashagain = true;
            isdashing = false;
            if(Input.GetAxis("Jump") == 1)
            {
                rb.velocity = new Vector2(0, jumpHeight);

            }
        }
        // Once the cannon is spent, touching a wall caps the fall speed at 5. A wall jump needs
        // Jump newly pressed and no ground within 0.5 below. It launches opposite to facingright:
        // jumpHeight 10 while facing right gives (-10, 6.67).
        if(!incannon&& IsTouchingSide())
        {
            rb.velocity = new Vector2(rb.velocity.x, Mathf.Clamp(rb.velocity.y, -5, float.MaxValue));
            if(Input.GetAxis("Jump") == 1 && !NearGround() && preaxis[3] != 1)
            {
                iswalljumping = true;
                rb.velocity = new Vector2(jumpHeight*-1f*facingright, jumpHeight/1.5f);
                Invoke("walljumptimer", 0.2f);
            }
        }

        // Recorded after every check so the next step compares against this step's input.
        preaxis[0] = Input.GetAxis("Horizontal");
        preaxis[1] = Input.GetAxis("Dash");
        preaxis[2] = Input.GetAxis("Reset cannon");
        preaxis[3] = Input.GetAxis("Jump");
    }

    /// <summary>
    /// Casts the collider's own box 0.025 down on jumpableGround; NearGround uses 0.5 for a looser
    /// test.
    /// </summary>
    private bool IsGrounded()
    {
        return Physics2D.BoxCast(coll.bounds.center, coll.bounds.size, 0f, Vector2.down, .025f, jumpableGround);
    }
    private bool NearGround()
    {
        return Physics2D.BoxCast(coll.bounds.center, coll.bounds.size, 0f, Vector2.down, .5f, jumpableGround);
    }
    /// <summary>
    /// True if a cast of 0.01 to the left or right hits walljumpableGround.
    /// </summary>
    private bool IsTouchingSide()
    {
        return Physics2D.BoxCast(coll.bounds.center, coll.bounds.size, 0f, Vector2.right, .01f, walljumpableGround)||Physics2D.BoxCast(coll.bounds.center, coll.bounds.size, 0f, Vector2.left, .01f, walljumpableGround);
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        // Matches the name Unity gives an instance of a prefab named resetcannon.
        if(other.gameObject.name == "resetcannon(Clone)")
        {
            incannon = true;
            SR.sprite = incannonpic;
            Destroy(other.gameObject);
        }
    }
    /// <summary>
    /// Stops all motion, restores gravity scale 1, and clears dashagain so the next dash waits for
    /// landing.
    /// </summary>
    private void stopdashing()
    {
        rb.velocity = new Vector2(0, 0);
        isdashing=false;
        dashagain = false;
        rb.gravityScale = 1;
        

    }
    private void resetcannontime()
    {
        isresettingcannon=false;
    }
    private void walljumptimer()
    {
        iswalljumping = false;
    }
}
