/*
 * Makes a platform sink faster the longer the player stays on it. Once it touches the tilemap
 * object, it becomes a trigger and stops colliding.
 */
using UnityEngine;

public class fallingplat : MonoBehaviour
{
    public GameObject player;
    public GameObject tilemap;
    private Rigidbody2D rb;
    private BoxCollider2D box;
    private Rigidbody2D playerrb;
    private BoxCollider2D playerbox;
    // Start is called before the first frame update
    private void Start()
    {
        playerrb = gameObject.GetComponent<Rigidbody2D>();
        playerbox = gameObject.GetComponent<BoxCollider2D>();
        rb = gameObject.GetComponent<Rigidbody2D>();
        box = gameObject.GetComponent<BoxCollider2D>();

    }

    void OnCollisionStay2D(Collision2D other)
    {
        if(other.collider.gameObject == player)
        {
            // Each contact step adds -1 plus the step time to the vertical speed. At 0.02 s per
            // step, speed goes from 0 to -0.98 and then to -1.96.
            rb.velocity = new Vector2(0, -1+rb.velocity.y+Time.deltaTime);
            updateplayerpos();
        }else if(other.collider.gameObject == tilemap)
        {
            box.isTrigger = true;
        }
    }

    private void updateplayerpos()
    {
        // Copies the platform's new vertical speed to the player, except when the cast finds
        // contact below and Jump is held, so a jump is not cancelled.
        if (!Physics2D.BoxCast(playerbox.bounds.center, playerbox.bounds.size, 0f, Vector2.down, .01f)||Input.GetAxis("Jump") != 1)
        {
            player.GetComponent<Rigidbody2D>().velocity = new Vector2(player.GetComponent<Rigidbody2D>().velocity.x, -1+rb.velocity.y + Time.deltaTime);


        }
    }
}
