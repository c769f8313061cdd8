using UnityEngine;

/// <summary>
/// Counts the friends that have been picked up.
/// </summary>
public class ScoreTeller : MonoBehaviour
{
    private int score;

    public void scoreIncrease()
    {
        score++;
    }

    public int getScore()
    {
        return score;
    }
}
