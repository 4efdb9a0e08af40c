/*
 * Keeps one play session's bookkeeping: score, lives, level, state flags, and per-class statistics
 * kept between sessions in a binary file. Start sizes every per-class array from
 * ParameterControl's class count, scales the background scroll speed to the screen, hides the
 * in-game UI and then loads the save, so loading has to follow allocation. During play, other
 * scripts call UpdateScore, UpdateLife and the per-operation counters, each indexed by
 * ParameterControl's chosen level. GameOver sets the flag that freezes the score, shows the
 * summary panel, merges this session into the stored records, writes the file and fades the music.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using System;

public class GameControl : MonoBehaviour
{
    /// <summary>
    /// Set by the first Awake to run; any later copy destroys its own GameObject.
    /// </summary>
    public static GameControl instance;

    public GameObject MainCamera;

    public AudioSource GameMusic;

    public Text scoreText;
    public Text highScoreText;
    public Text initText;

    public GameObject LifePanel;
    public GameObject BonusBar;

    public Image[] lifeImage;

    public GameObject PanelGameOver;

    public Text PGOTextClass;
    public Text PGOTextScore;
    public Text PGOTextAnswers;

    /// <summary>
    /// Design value that Start multiplies by the horizontal screen scale factor; initScrollSpeed
    /// keeps the scaled result.
    /// </summary>
    public float scrollSpeedBackground = -0.8f;
    public float coeffSpeedAfterAns = 1.0f;
    /// <summary>
    /// Starting life count; UpdateLife shows one icon per life and does not clamp this value to
    /// zero or to lifeImage's length.
    /// </summary>
    public int nombreVies = 3;
    public int NbOpByLevel = 10;

    public Sprite[] background1List;
    public Sprite[] background2List;
    public Sprite[] background3List;
    public Sprite[] background4List;
    public Sprite[] background6List;
    public Sprite[] background7List;
    public Sprite[] foregroundList;

    public GameObject[] obstacleList;

    public Button ButtonPause;
    public Button ButtonMute;

    public Sprite SpriteMute;
    public Sprite SpriteUnmute;

    public CanvasScaler CanvScale;

    public float[] layersSpeed;

    // Level control
    public int nbMaxLevel = 10;

    public float coeffSpeedByOperation;
    public float coeffSpeedByLevel;

    private bool InitPhase = true;
    private int currentLevel = 1;

    public bool pauseEnabled;

    private string SaveFilePath;

    private bool gameOver;

    /// <summary>
    /// Only stored and returned here; what each state means is decided by the scripts that set and
    /// read it.
    /// </summary>
    private int scrollingOverState;

    private float initScrollSpeed;

    /// <summary>
    /// The per-class arrays below are indexed by ParameterControl's chosen level index and are
    /// created in Start, so they are null until Start runs.
    /// </summary>
    private int nofClasses;
    private int totalScore = 0;
    private int[] highScore;
    private int[] maxGoodAns;
    private int[] maxGoodAnsInRow;
    private int[] maxWrongAns;
    private int[] maxWrongAnsInRow;
    private int[] nofGameOver;

    // Counters
    private int[] nbAdditionComputed;
    private int[] nbAdditionSuccess;
    private int[] nbSubstractionComputed;
    private int[] nbSubstractionSuccess;
    private int[] nbMultiplicationComputed;
    private int[] nbMultiplicationSuccess;
    private int[] nbDivisionComputed;
    private int[] nbDivisionSuccess;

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
    
    // Start is called before the first frame update
    void Start()
    {
        SaveFilePath = ParameterControl.instance.GetSaveFilePath();

        nofClasses = ParameterControl.instance.GetNofClasses();

        highScore = new int[nofClasses];
        maxGoodAns = new int[nofClasses];
        maxGoodAnsInRow = new int[nofClasses];
        maxWrongAns = new int[nofClasses];
        maxWrongAnsInRow = new int[nofClasses];
        nofGameOver = new int[nofClasses];
        nbAdditionComputed = new int[nofClasses];
        nbAdditionSuccess = new int[nofClasses];
        nbSubstractionComputed = new int[nofClasses];
        nbSubstractionSuccess = new int[nofClasses];
        nbMultiplicationComputed = new int[nofClasses];
        nbMultiplicationSuccess = new int[nofClasses];
        nbDivisionComputed = new int[nofClasses];
        nbDivisionSuccess = new int[nofClasses];

        // Get UI scale factors
        float Height = Camera.main.orthographicSize * 2f;
        // Height is the camera's visible world height, and Width follows from the screen's aspect.
        // Each is divided by the canvas reference size over 100 and rounded to three places. For
        // example, orthographicSize 5 on a 1920x1080 screen with a 1920x1080 reference gives
        // Height 10, Width about 17.778, and an x factor of 17.778 / 19.2 = 0.926.
        float Width = (Height / Screen.height) * Screen.width;
        Vector3 scaleFactor = new Vector3(1f, 1f, 1f);
        scaleFactor.x = (float)Math.Round(Width / (CanvScale.referenceResolution.x / 100f), 3) * scaleFactor.x;
        scaleFactor.y = (float)Math.Round(Height / (CanvScale.referenceResolution.y / 100f), 3) * scaleFactor.y;

        // Get UI background scales
        scrollSpeedBackground *= scaleFactor.x;

        // The scaled speed, -0.8 * 0.926 = -0.7408 in that example, becomes the base that
        // GetInitScrollSpeed compounds level by level.
        initScrollSpeed = scrollSpeedBackground;

        // turn off the "life" mode at the begining
        LifePanel.SetActive(false);
        // turn off the "bonus" mode at the begining
        BonusBar.SetActive(false);
        // turn off the "Initialisation" text at the begining
        initText.gameObject.SetActive(false);

        // Has to come after the arrays above are allocated, since LoadGame writes into them; with
        // no save file they keep their zero defaults.
        LoadGame();

        // Passing update false leaves nombreVies unchanged and only matches the icons to it.
        UpdateLife(false, false);

        Debug.Log("BS start : " + highScore[ParameterControl.instance.GetChoosenLevelIndex()].ToString());

        // Score UI off
        scoreText.gameObject.SetActive(false);
        highScoreText.gameObject.SetActive(false);
    }

    public void UpdateScore(int scoreToAdd)
    {
        // Points arriving after GameOver are ignored, so the saved total matches the one on the
        // summary panel.
        if (!gameOver)
        {
            totalScore += scoreToAdd;
            scoreText.text = LanguageControl.instance.ScorePartie + " : " + totalScore.ToString();
        }
    }

    public void GameOver()
    {
        gameOver = true;
        scoreText.gameObject.SetActive(false);
        highScoreText.gameObject.SetActive(false);
        PGOTextClass.text = ClassInfo.instance.classParamsUsed.ClassName;
        PGOTextScore.text = totalScore.ToString();
        // The good-answer count comes from OperationControl, the same source CreateSaveGameObject
        // reads for the stored maximum.
        PGOTextAnswers.text = OperationControl.instance.GetNofGoodAnswers().ToString();
        ButtonPause.gameObject.SetActive(false);
        LifePanel.SetActive(false);
        BonusBar.SetActive(false);
        PanelGameOver.SetActive(true);
        // save game
        SaveGame();

        DecreaseVolume();
    }


    private void DecreaseVolume()
    {
        GameMusic.GetComponent<Animator>().SetTrigger("Decrease");
    }

    /// <summary>
    /// Only stores 2.0 or 1.0; returning to normal speed depends on a caller passing false later.
    /// </summary>
    public void IncreaseSpeedAfterAns(bool increase)
    {
        if (increase)
        {
            // twice faster for 1 sec if good or bad answer
            coeffSpeedAfterAns = 2.0f;
        }
        else
        {
            coeffSpeedAfterAns = 1.0f;
        }
    }

    public bool IsGameOver()
    {
        return gameOver;
    }

    public void SetScrollingOver(int state)
    {
        scrollingOverState = state;
    }
    public int GetScrollingOver()
    {
        return scrollingOverState;
    }

    public bool IsInitPhase()
    {
        return InitPhase;
    }

    /// <summary>
    /// Ends the start-up phase by showing the life panel and bonus bar and hiding the
    /// initialisation text; nothing here sets InitPhase back to true.
    /// </summary>
    public void DisableInitPhase()
    {
        InitPhase = false;
        LifePanel.SetActive(true);
        BonusBar.SetActive(true);
        initText.gameObject.SetActive(false);
    }

    public Sprite[] GetBackground1SpriteList()
    {
        return background1List;
    }
    public Sprite[] GetBackground2SpriteList()
    {
        return background2List;
    }
    public Sprite[] GetBackground3SpriteList()
    {
        return background3List;
    }
    public Sprite[] GetBackground4SpriteList()
    {
        return background4List;
    }
    public Sprite[] GetBackground6SpriteList()
    {
        return background6List;
    }
    public Sprite[] GetBackground7SpriteList()
    {
        return background7List;
    }

    public Sprite[] GetForegroundSpriteList()
    {
        return foregroundList;
    }

    public void IncreaseLevel()
    {
        currentLevel += 1;
    }

    public int GetCurrentLevel()
    {
        return currentLevel;
    }

    /// <summary>
    /// Each call multiplies the stored base by coeffSpeedByLevel and returns it, so with base
    /// -0.7408 and coefficient 1.1 the first call gives about -0.815 and a second call about
    /// -0.896; every call compounds.
    /// </summary>
    public float GetInitScrollSpeed()
    {
        initScrollSpeed *= coeffSpeedByLevel;
        return initScrollSpeed;
    }

    public float GetCoeffSpeed()
    {
        return coeffSpeedByOperation;
    }

    public int GetCurrentScore()
    {
        return totalScore;
    }

    /// <summary>
    /// Resets the shown score text to zero without touching totalScore, and shows the stored high
    /// score of the chosen class.
    /// </summary>
    public void DisplayScore()
    {
        // Score UI init
        scoreText.text = LanguageControl.instance.ScorePartie + " : 0";
        highScoreText.text = LanguageControl.instance.MeilleurScore + " : " + highScore[ParameterControl.instance.GetChoosenLevelIndex()].ToString();
        scoreText.gameObject.SetActive(true);
        highScoreText.gameObject.SetActive(true);
    }

    /// <summary>
    /// Each of the four counters adds one attempt, plus one success when successful, for the chosen
    /// class. Start must have run so the arrays exist, and the index must be below nofClasses.
    /// </summary>
    public void UpdateAdditionScore(bool successful)
    {
        int index = ParameterControl.instance.GetChoosenLevelIndex();
        nbAdditionComputed[index] += 1;
        if (successful) { nbAdditionSuccess[index] += 1; }
    }

    public void UpdateSubstractionScore(bool successful)
    {
        int index = ParameterControl.instance.GetChoosenLevelIndex();
        nbSubstractionComputed[index] += 1;
        if (successful) { nbSubstractionSuccess[index] += 1; }
    }

    public void UpdateMultiplicationScore(bool successful)
    {
        int index = ParameterControl.instance.GetChoosenLevelIndex();
        nbMultiplicationComputed[index] += 1;
        if (successful) { nbMultiplicationSuccess[index] += 1; }
    }

    public void UpdateDivisionScore(bool successful)
    {
        int index = ParameterControl.instance.GetChoosenLevelIndex();
        nbDivisionComputed[index] += 1;
        if (successful) { nbDivisionSuccess[index] += 1; }
    }


    /// <summary>
    /// Example: with nombreVies 3 and five icons, update true and lifeIsUp false leave 2 lives, so
    /// icons 0 and 1 show and icons 2 to 4 hide. More lives than icons shows all of them; zero or
    /// fewer hides all.
    /// </summary>
    public void UpdateLife(bool update, bool lifeIsUp)
    {
        if (update)
        {
            if (lifeIsUp)
            {
                nombreVies += 1;
            }
            else
            {
                nombreVies -= 1;
            }
        }

        for (int i = 0; i < lifeImage.Length; i++)
        {
            if (i < nombreVies)
            {
                lifeImage[i].gameObject.SetActive(true);
            }
            else
            {
                lifeImage[i].gameObject.SetActive(false);
            }
        }

    }

    //*********************************************
    // SAVE GAME
    //*********************************************

    Save CreateSaveGameObject()
    {
        // The chosen class's bests are raised only when this session matches or beats them, and
        // its game-over count rises by one, so each call counts another game over.
        Save save = new Save();

        int classIndex = ParameterControl.instance.GetChoosenLevelIndex();

        if (totalScore >= highScore[classIndex])
            highScore[classIndex] = totalScore;

        if (OperationControl.instance.GetNofGoodAnswers() >= maxGoodAns[classIndex])
            maxGoodAns[classIndex] = OperationControl.instance.GetNofGoodAnswers();

        if (OperationControl.instance.GetNofGoodAnswersInARow() >= maxGoodAnsInRow[classIndex])
            maxGoodAnsInRow[classIndex] = OperationControl.instance.GetNofGoodAnswersInARow();

        if (OperationControl.instance.GetNofWrongAnswers() >= maxWrongAns[classIndex])
            maxWrongAns[classIndex] = OperationControl.instance.GetNofWrongAnswers();

        if (OperationControl.instance.GetNofWrongAnswersInARow() >= maxWrongAnsInRow[classIndex])
            maxWrongAnsInRow[classIndex] = OperationControl.instance.GetNofWrongAnswersInARow();

        nofGameOver[classIndex] += 1;

        // Copies entries 0 to save.nofClasses - 1, so the file holds every class's records and not
        // only the class just played.
        for (int i = 0; i < save.nofClasses; i++)
        {
            save.highScore[i] = highScore[i];
            save.maxGoodAns[i] = maxGoodAns[i];
            save.maxGoodAnsInRow[i] = maxGoodAnsInRow[i];
            save.maxWrongAns[i] = maxWrongAns[i];
            save.maxWrongAnsInRow[i] = maxWrongAnsInRow[i];
            save.nofGameOver[i] = nofGameOver[i];
            save.nbAdditionComputed[i] = nbAdditionComputed[i];
            save.nbAdditionSuccess[i] = nbAdditionSuccess[i];
            save.nbSubstractionComputed[i] = nbSubstractionComputed[i];
            save.nbSubstractionSuccess[i] = nbSubstractionSuccess[i];
            save.nbMultiplicationComputed[i] = nbMultiplicationComputed[i];
            save.nbMultiplicationSuccess[i] = nbMultiplicationSuccess[i];
            save.nbDivisionComputed[i] = nbDivisionComputed[i];
            save.nbDivisionSuccess[i] = nbDivisionSuccess[i];
        }

        return save;
    }

    void SaveGame()
    {
        Save save = CreateSaveGameObject();

        BinaryFormatter bf = new BinaryFormatter();
        // File.Create overwrites any existing file; the path is persistentDataPath with
        // SaveFilePath appended as is, with no separator added.
        FileStream file = File.Create(Application.persistentDataPath + SaveFilePath);
        bf.Serialize(file, save);
        file.Close();

        Debug.Log("Game Saved");
    }

    void LoadGame()
    {
        if (File.Exists(Application.persistentDataPath + SaveFilePath))
        {
            BinaryFormatter bf = new BinaryFormatter();
            // The binder decides which types the formatter may resolve while it reads the stored
            // Save object.
            bf.Binder = new SaveBinder();
            using FileStream file = File.Open(Application.persistentDataPath + SaveFilePath, FileMode.Open);
            Save save = (Save)bf.Deserialize(file);
            file.Close();

            // Reads as many entries as ParameterControl reports classes, so each stored array must
            // hold at least that many.
            for (int i = 0; i < ParameterControl.instance.GetNofClasses(); i++)
            {
                highScore[i] = save.highScore[i];
                maxGoodAns[i] = save.maxGoodAns[i];
                maxGoodAnsInRow[i] = save.maxGoodAnsInRow[i];
                maxWrongAns[i] = save.maxWrongAns[i];
                maxWrongAnsInRow[i] = save.maxWrongAnsInRow[i];
                nofGameOver[i] = save.nofGameOver[i];
                nbAdditionComputed[i] = save.nbAdditionComputed[i];
                nbAdditionSuccess[i] = save.nbAdditionSuccess[i];
                nbSubstractionComputed[i] = save.nbSubstractionComputed[i];
                nbSubstractionSuccess[i] = save.nbSubstractionSuccess[i];
                nbMultiplicationComputed[i] = save.nbMultiplicationComputed[i];
                nbMultiplicationSuccess[i] = save.nbMultiplicationSuccess[i];
                nbDivisionComputed[i] = save.nbDivisionComputed[i];
                nbDivisionSuccess[i] = save.nbDivisionSuccess[i];
            }

            Debug.Log("Game Loaded");
        }
        else
        {
            Debug.Log("No game saved!");
        }
    }
}
