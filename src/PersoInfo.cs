using UnityEngine;

public class PersoInfo : MonoBehaviour
{
    public static PersoInfo instance;

    // Skin 0 : garçon, skin 1 : fille. Chaque nom est un dossier sous Resources/Sprites/Personnage/
    public string[] skinNameList = { "Garcon", "Fille" };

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

    public int GetNofSkins()
    {
        return skinNameList.Length;
    }
}
