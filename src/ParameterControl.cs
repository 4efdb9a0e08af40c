/*
 * Keeps the character and level indices chosen in the menu, the class count and the save file name
 * behind getters on one static instance. The name starts with a slash so it can be appended
 * straight to Application.persistentDataPath.
 */
using UnityEngine;

public class ParameterControl : MonoBehaviour
{
    public static ParameterControl instance;

    // Choix faits dans le menu
    public int choosenPersoIndex = 0;
    public int choosenLevelIndex = 0;

    // Classes YEAR1 à YEAR6 de ClassInfo
    private int nofClasses = 6;

    // Ajouté à Application.persistentDataPath
    private string SaveFilePath = "/gamesave.save";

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

    public int GetChoosenPersoIndex()
    {
        return choosenPersoIndex;
    }

    public int GetChoosenLevelIndex()
    {
        return choosenLevelIndex;
    }

    public int GetNofClasses()
    {
        return nofClasses;
    }

    public string GetSaveFilePath()
    {
        return SaveFilePath;
    }
}
