/*
 * Loads the scene named by nextlvl when the player object enters this trigger; other colliders are
 * ignored.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
public class exitlevel : MonoBehaviour
{
    public GameObject player;
    public string nextlvl;

    // Update is called once per frame
    void Update()
    {
       
    }

    void OnTriggerEnter2D(Collider2D other)
    {
         if(other.gameObject == player)
        {
            SceneManager.LoadScene(nextlvl);
        }
    }
}
