/*
 * Restarts the level by reloading the active scene when the player object enters this trigger.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
public class killplayer : MonoBehaviour
{
    public GameObject player;

    void Start()
    {
        
    }
    
    void Update()
    {
        
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if(other.gameObject == player)
        {
            SceneManager.LoadScene(SceneManager.GetActiveScene().name);
        }
    }
}
