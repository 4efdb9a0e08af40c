/*
 * Counts the current game's good and wrong answers and the longest run of each, all on one static
 * instance. UpdateAnswerScore is the only writer, and the getters read the values back.
 */
using UnityEngine;

public class OperationControl : MonoBehaviour
{
    public static OperationControl instance;

    // Réponses de la partie en cours
    private int nofGoodAnswers = 0;
    private int nofWrongAnswers = 0;
    private int goodAnswersInARow = 0;
    private int wrongAnswersInARow = 0;
    // Plus longues séries de la partie
    private int maxGoodAnswersInARow = 0;
    private int maxWrongAnswersInARow = 0;

    private void Awake()
    {
        // instance management
        if (instance == null)
        {
            instance = this;
        }
        else if (instance != this)
        {
            Destroy(gameObject);
        }
    }

    /// <summary>
    /// A good answer resets the wrong run to zero, and a wrong answer resets the good run. For
    /// example, g g w g w w gives 3 good, 3 wrong, and longest runs of 2 and 2.
    /// </summary>
    public void UpdateAnswerScore(bool successful)
    {
        if (successful)
        {
            nofGoodAnswers += 1;
            goodAnswersInARow += 1;
            wrongAnswersInARow = 0;
            if (goodAnswersInARow > maxGoodAnswersInARow) { maxGoodAnswersInARow = goodAnswersInARow; }
        }
        else
        {
            nofWrongAnswers += 1;
            wrongAnswersInARow += 1;
            goodAnswersInARow = 0;
            if (wrongAnswersInARow > maxWrongAnswersInARow) { maxWrongAnswersInARow = wrongAnswersInARow; }
        }
    }

    public int GetNofGoodAnswers()
    {
        return nofGoodAnswers;
    }

    public int GetNofWrongAnswers()
    {
        return nofWrongAnswers;
    }

    /// <summary>
    /// Returns the game's longest run, not the current one.
    /// </summary>
    public int GetNofGoodAnswersInARow()
    {
        return maxGoodAnswersInARow;
    }

    public int GetNofWrongAnswersInARow()
    {
        return maxWrongAnswersInARow;
    }
}
