using UnityEngine;

public class conveyor : MonoBehaviour
{
    public int leftorright;
    public GameObject player;
    
    private bettermovement bms;
    // Start is called before the first frame update
    void Start()
    {
        bms = player.GetComponent<bettermovement>();
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    private void OnCollisionEnter2D(Collision2D other)
    {
        if(other.collider.gameObject == player)
        {
            // While touching, the player's horizontal velocity gets leftorright added. Leaving any
            // conveyor resets it to 0.
            bms.leftrightmod = leftorright;
        }
    }

    private void OnCollisionExit2D(Collision2D other)
    {
        if (other.collider.gameObject == player)
        {
            bms.leftrightmod = 0;
            
        }
    }
}
