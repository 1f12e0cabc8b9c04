using UnityEngine;

public class resetcannon : MonoBehaviour
{
    private BoxCollider2D box;
    private Transform trans;
    // Start is called before the first frame update
    void Start()
    {
        box = GetComponent<BoxCollider2D>(); 
        trans = GetComponent<Transform>();
    }

    void FixedUpdate()
    {
        // Moves 5 units per second downward by transform, not by physics.
        trans.Translate(Vector3.down*Time.fixedDeltaTime*5); 
    }

}
