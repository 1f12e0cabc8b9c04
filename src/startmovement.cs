/*
 * When the player enters this trigger, starts the target platform's back-and-forth cycle unless it
 * has already started or moves passively.
 */
using UnityEngine;

public class startmovement : MonoBehaviour
{
    public GameObject player;
    public GameObject thingtomove;
    private moveingplatform mp;
    // Start is called before the first frame update
    void Start()
    {
        mp = thingtomove.GetComponent<moveingplatform>();
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject == player && !mp.started && !mp.passivemove)
        {
            mp.started = true;
            mp.resetturnaround();
        }
    }
}
