/*
 * Swaps the character's displayed sprite each frame for the sprite with the same name in the
 * chosen skin's folder. Start loads one sprite array per skin from Resources. LateUpdate runs
 * after the animation system has set the frame's sprite, and looks that name up in the array for
 * ParameterControl's chosen index. In build scene 0 it reskins the UI Image. In build scene 1 it
 * reskins the SpriteRenderer, after first rewriting the name from GameControl's life count and
 * score tier.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class ReSkinPersonnage : MonoBehaviour
{

    Image persoImage;
    SpriteRenderer spriteRenderer;
    /// <summary>
    /// One sprite array per skin, indexed like PersoInfo's skinNameList; filled once in Start and
    /// only read afterwards.
    /// </summary>
    Sprite[][] subSprites;


    // Use this for initialization
    void Start()
    {
        persoImage = GetComponent<Image>();
        spriteRenderer = GetComponent<SpriteRenderer>();
        int nofSkins = PersoInfo.instance.GetNofSkins();
        subSprites = new Sprite[nofSkins][];

        for (int i = 0; i < nofSkins; i++)
        {
            // Slot i holds every sprite under that skin's folder. The chosen perso index must stay
            // below nofSkins.
            subSprites[i] = Resources.LoadAll<Sprite>("Sprites/Personnage/" + PersoInfo.instance.skinNameList[i]);
        }
    }

    void LateUpdate()
    {
        int persoIndex = ParameterControl.instance.GetChoosenPersoIndex();
        if (SceneManager.GetActiveScene().buildIndex == 0)
        {
            SpriteRenderer[] listobject = GetComponentsInChildren<SpriteRenderer>();
            foreach (SpriteRenderer child in listobject)
            {
                string spriteName = persoImage.sprite.name;
                // Array.Find returns null when no sprite in the skin has this name, and the test
                // below then leaves the current sprite shown.
                Sprite skinSprite = System.Array.Find(subSprites[persoIndex], sprite => sprite.name == spriteName);
                if (skinSprite)
                {
                    persoImage.sprite = skinSprite;
                }
            }
        }
        else if(SceneManager.GetActiveScene().buildIndex == 1)
        {
            SpriteRenderer[] listobject = GetComponentsInChildren<SpriteRenderer>();
            foreach (SpriteRenderer child in listobject)
            {
                string spriteName = spriteRenderer.sprite.name;
                // The life count picks a vehicle variant: 3 is skate, 4 is bike and 5 is hover,
                // and any other count keeps the run and jump names; e.g. with 4 lives a frame
                // named perso_run_2 becomes perso_bike_wood_2.
                if (GameControl.instance.nombreVies == 3)
                {
                    spriteName = spriteName.Replace("run", "skate_wood");
                    spriteName = spriteName.Replace("jump", "skate_wood_jump");
                }
                else if (GameControl.instance.nombreVies == 4)
                {
                    spriteName = spriteName.Replace("run", "bike_wood");
                    spriteName = spriteName.Replace("jump", "bike_wood_jump");
                }
                else if (GameControl.instance.nombreVies == 5)
                {
                    // Six run frames fold onto two hover frames: even ones go to hover_wood_0 and
                    // odd ones to hover_wood_1.
                    spriteName = spriteName.Replace("run_0", "hover_wood_0");
                    spriteName = spriteName.Replace("run_1", "hover_wood_1");
                    spriteName = spriteName.Replace("run_2", "hover_wood_0");
                    spriteName = spriteName.Replace("run_3", "hover_wood_1");
                    spriteName = spriteName.Replace("run_4", "hover_wood_0");
                    spriteName = spriteName.Replace("run_5", "hover_wood_1");
                    spriteName = spriteName.Replace("jump", "hover_wood_jump");
                }
                // Score tiers replace the wood material: below 300 stays wood, 300 to 599 becomes
                // plastic, 600 to 899 bronze, 900 to 1199 silver, and 1200 and up gold; e.g.
                // perso_bike_wood_2 at score 700 becomes perso_bike_bronze_2. Names without wood
                // are left as they are.
                if (GameControl.instance.GetCurrentScore() >= 300 && GameControl.instance.GetCurrentScore() < 600)
                {
                    spriteName = spriteName.Replace("wood", "plastic");
                }
                else if (GameControl.instance.GetCurrentScore() >= 600 && GameControl.instance.GetCurrentScore() < 900)
                {
                    spriteName = spriteName.Replace("wood", "bronze");
                }
                else if (GameControl.instance.GetCurrentScore() >= 900 && GameControl.instance.GetCurrentScore() < 1200)
                {
                    spriteName = spriteName.Replace("wood", "silver");
                }
                else if (GameControl.instance.GetCurrentScore() >= 1200)
                {
                    spriteName = spriteName.Replace("wood", "gold");
                }
                Sprite skinSprite = System.Array.Find(subSprites[persoIndex], sprite => sprite.name == spriteName);

                if (skinSprite)
                {
                    spriteRenderer.sprite = skinSprite;
                }
            }
            
        }
    }
}
