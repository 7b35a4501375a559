/*
 * Takes 100 points off the total score, never below zero, and resets the combo when the Player tag
 * touches it. For example, 60 becomes 0.
 */
using UnityEngine;

public class Obstacle : MonoBehaviour
{
    GameManager gm;
    // Start is called before the first frame update
    void Start()
    {
        gm = FindObjectOfType<GameManager>();
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if(collision.tag == "Player")
        {
            gm.totalScore = Mathf.Max(gm.totalScore - 100 , 0);
            gm.combo = 0;
        }
    }
}
