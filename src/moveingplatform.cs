/*
 * Moves a platform back and forth along one of four directions. resetturnaround and turnaround
 * swap its velocity, and each schedules the other after whenturnaround / speed seconds. With
 * passivemove the cycle starts in Start. Otherwise it starts on the first player collision or
 * through startmovement, and started prevents a second start.
 */
using UnityEngine;

public class moveingplatform : MonoBehaviour
{
    public GameObject player;
    public string direction;
    public float whenturnaround;
    public float speed;
    private Rigidbody2D rb;
    public bool started;
    public bool passivemove;
    private void Start()
    {
        
        rb = gameObject.GetComponent<Rigidbody2D>();
        if (passivemove)
        {
            resetturnaround();
            Invoke("turnaround", whenturnaround / speed);
        }
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    private void OnCollisionEnter2D(Collision2D other)
    {
        if(other.collider.gameObject == player && !started && !passivemove)
        {
            started = true;
            resetturnaround();
            Invoke("turnaround", whenturnaround / speed);
        }
    }

    public void resetturnaround()
    {
        // Any direction other than "up", "down" or "right" is treated as left.
        if (direction=="up")
        {
            rb.velocity = Vector2.up * speed;
        }else if (direction == "down")
        {
            rb.velocity = Vector2.down * speed;
        }else if (direction == "right")
        {
            rb.velocity = Vector2.right * speed;
        }
        else
        {
            rb.velocity = Vector2.left * speed;
        }
        // With whenturnaround 6 and speed 2, each leg lasts 3 s, so the platform covers
        // whenturnaround units before reversing.
        Invoke("turnaround", whenturnaround / speed);

    }
    private void turnaround()
    {
        if (direction == "up")
        {
            rb.velocity = Vector2.down * speed;
        }
        else if (direction == "down")
        {
            rb.velocity = Vector2.up * speed;
        }
        else if(direction == "right")
        {
            rb.velocity = Vector2.left * speed;
        }else
        {
            rb.velocity = Vector2.right * speed;
        }
        Invoke("resetturnaround", whenturnaround / speed);
    }

}
