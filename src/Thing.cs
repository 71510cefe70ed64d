/*
 * A falling item that pays scoresAdded into Scores and is removed through GameUI once it drops
 * below y = -6.2. Its reward falls to zero after the drink has been empty for more than three
 * seconds. The reward is restored when the drink is no longer empty.
 */
using UnityEngine;
using GlobalStatsLib;

public class Thing : MonoBehaviour
{
    private Drink drink;
    private bool empty;
    private float timer;
    private float time = 3f;

    public double scoresAdded = 1;
    private double tempScores = 1;

    public void SetUpScores(double scores, bool isEmpty)
    {
        scoresAdded = scores;
        tempScores = scores;
        empty = isEmpty;
    }

	// Use this for initialization
	void Start ()
    {
        // Uses the first Drink found in the scene.
        drink = FindObjectOfType<Drink>();
    }

	void FixedUpdate ()
    {
        if (this.transform.position.y < -6.2f)
        {
            GlobalStats.Scores += scoresAdded;
            // Deactivation stops further FixedUpdate calls, so the score is added once.
            GameUI.Instance.DestroyStack(this.gameObject);
        }
	}

    void Update()
    {
        if (drink.isEmpty && !empty)
        {
            // Example: if the drink empties at t = 10, the reward becomes 0 once t passes 13.
            timer = Time.time;
            empty = true;
        }
        else if (drink.isEmpty && empty && Time.time > (timer + time))
        {
            scoresAdded = 0;

        }
        else if (!drink.isEmpty)
        {
            scoresAdded = tempScores;
            empty = false;
        }
    }
}
