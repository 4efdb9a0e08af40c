/*
 * Holds the interface strings and level names as public fields on one static instance. Because a
 * destroyed instance compares equal to null, a new scene's copy replaces it, while a second live
 * copy destroys its own GameObject.
 */
using UnityEngine;

public class LanguageControl : MonoBehaviour
{
    public static LanguageControl instance;

    // Textes de l'interface
    public string ScorePartie = "Score";
    public string MeilleurScore = "Meilleur score";

    // Noms des niveaux
    public string Niveau1 = "CP";
    public string Niveau2 = "CE1";
    public string Niveau3 = "CE2";
    public string Niveau4 = "CM1";
    public string Niveau5 = "CM2";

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
}
