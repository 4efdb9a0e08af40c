/*
 * Scales a scrolling layer tile to fill the camera view, and each time it has passed a full width
 * left of x 0 it jumps two widths right and takes the next sprite of its layer. Awake measures the
 * scaled width and places the tile, Start pulls the sprite lists and layer speeds from GameControl
 * and records the foreground's obstacles, and Update triggers RepositionBackground. The tile's tag
 * chooses which list and counter advance. The layer-7 tile also steps GameControl's scrolling-over
 * state after game over, and the foreground tile resets its obstacles and changes the scroll
 * speed.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class RepeatingBackground : MonoBehaviour
{
    /// <summary>
    /// World width of the tile after Awake's scaling; used both as the off-screen threshold and as
    /// the repositioning step.
    /// </summary>
    private float groundHorizontalLength;           // spriteWidth
    private UnityEngine.Object[] listOfBackgrounds; // List of all backgrounds, foreground and obstacles sprites
    private Sprite[] background1List, background2List, background3List, background4List, background6List, background7List;
    private Sprite[] foregroundList;                // List of all foreground sprites
    private float[] layerSpeed;                     // Speed of each layer of background
    /// <summary>
    /// One counter per background list, with slots 0 to 5 for layers 1, 2, 3, 4, 6 and 7; each
    /// counter is divided by twice its layer's speed to pick a sprite.
    /// </summary>
    private int[] spriteBgIndexInList;              // Index of the current sprite to display in the background sprite list
    private int spriteFgIndexInList;                // Index of the current sprite to display in the foreground sprite list
    private int nbSpriteMax;                        // Nb sprite max in each list

    private Transform[] childList;                  // Children of foreground
    /// <summary>
    /// Offsets of each obstacle from the foreground's position, taken in Start, so obstacles can be
    /// put back at the same place on the moved tile.
    /// </summary>
    private Vector3[] poslist;                      // Childrens' positions
    private Quaternion[] rotlist;                   // Childrens' rotations
    private Rigidbody[] rgbdList;                   // Childrens' gravities disabled
    private Vector3 FinalWidthScale;
    private void Awake()
    {
        SpriteRenderer spriteRenderer = GetComponent<SpriteRenderer>();

        if (spriteRenderer == null) return;

        /* ###### SCALE ###### */
        // Reinitialize scale
        transform.localScale = new Vector3(1, 1, 1);
        // Dimensions de l'apparence actuelle
        float spriteWidth = spriteRenderer.sprite.bounds.size.x;
        float spriteHeight = spriteRenderer.sprite.bounds.size.y;
        // Find the camera's height and width
        float viewHeight = Camera.main.orthographicSize * 2.0f;
        // Width of the orthographic view in world units, from its height and the screen's aspect
        // ratio; e.g. height 10 on a 1920x1080 screen gives about 17.78.
        float viewWidth = viewHeight / Screen.height * Screen.width;
        // Rescaling the object with both sprite and camera infos
        Vector3 scale = transform.localScale;
        // Scale factors are rounded to three decimals, and x and y are set independently, so the
        // tile stretches to the view without keeping its aspect ratio.
        scale.x = (float)Math.Round(viewWidth / spriteWidth, 3);
        transform.localScale = scale;
        scale = transform.localScale;
        scale.y = (float)Math.Round(viewHeight / spriteHeight, 3);
        transform.localScale = scale;

        // Save width of sprite after scale
        FinalWidthScale = transform.localScale;
        // Sprite bounds are in units at scale 1, so multiplying by the x scale gives the world
        // width; e.g. sprite width 8 with scale 2.222 gives 17.776.
        groundHorizontalLength = spriteRenderer.sprite.bounds.size.x * FinalWidthScale.x;

        /* ###### POSITION ###### */
        // if it's the firt background to be instantiated, to place the backgrounds out of the ecran
        if (tag == "BackgroundInit" && this.transform.name == "background1")
        {
            // Puts this first tile one width left of the origin and moves the main camera's x onto
            // it, keeping the camera's y and z.
            transform.position = new Vector3(-groundHorizontalLength, transform.position.y, 0);
            GameControl.instance.MainCamera.transform.position = new Vector3(this.transform.position.x, GameControl.instance.MainCamera.transform.position.y, GameControl.instance.MainCamera.transform.position.z);
        }
        else
        {
            // Other tiles multiply their placed x by the scale, so a tile set at x 1 with scale
            // 2.5 ends at 2.5.
            transform.position = new Vector3(transform.position.x * FinalWidthScale.x, transform.position.y, 0);
        }
    }

    private void Start()
    {
        // Initialize sprites list
        background1List = GameControl.instance.GetBackground1SpriteList();
        background2List = GameControl.instance.GetBackground2SpriteList();
        background3List = GameControl.instance.GetBackground3SpriteList();
        background4List = GameControl.instance.GetBackground4SpriteList();
        background6List = GameControl.instance.GetBackground6SpriteList();
        background7List = GameControl.instance.GetBackground7SpriteList();
        foregroundList = GameControl.instance.GetForegroundSpriteList();
        layerSpeed = GameControl.instance.layersSpeed;

        // Initialize index list to first sprite of the listSpriteList
        nbSpriteMax = background2List.Length;               // Length of each sprite's list are the same
        spriteBgIndexInList = new int[6];                   // 6 -> Nb backgrounds sprite list
        for (int i = 0; i < 6; i++)                         // begins to second sprite
        {
            spriteBgIndexInList[i] = 1;
        }
        spriteFgIndexInList = 1;                            // begins to second sprite


        // Initialize foreground children tables
        if (this.tag == "Foreground")
        {
            // 1) Get number of obstacles in foreground
            int nbObs = 0;
            Transform child;
            // The first pass only counts children tagged Obstacle, so the four arrays can be sized
            // exactly; the second pass fills them in the same child order.
            for (int i = 0; i < this.transform.childCount; i++)
            {
                child = this.transform.GetChild(i);
                if (child.tag == "Obstacle")
                {
                    nbObs++;
                }
            }

            // 2) Fill tables with obstacle information
            childList = new Transform[nbObs];
            poslist = new Vector3[nbObs];
            rotlist = new Quaternion[nbObs];
            rgbdList = new Rigidbody[nbObs];

            int nbObsList = 0;
            for (int i = 0; i < this.transform.childCount; i++)
            {
                child = this.transform.GetChild(i);
                if (child.tag == "Obstacle")
                {
                    childList[nbObsList] = child;
                    poslist[nbObsList] = child.position - this.transform.position;
                    rotlist[nbObsList] = child.rotation;
                    rgbdList[nbObsList] = child.GetComponent<Rigidbody>();
                    nbObsList++;
                }
            }
        }
    }

    private void Update()
    {
        // BackgroundInit tiles are never repositioned; every other tile waits until it is more
        // than a full width left of x 0.
        if (transform.position.x < -groundHorizontalLength && tag != "BackgroundInit")     // If this background is passed out of screen...
        {
            RepositionBackground();                     // ...reinstantiate behind the new background
        }
    }

    private void RepositionBackground()
    {
        // Instantiate on the right of the current background
        Vector2 groundOffSet = new Vector2(groundHorizontalLength * 2f, 0f);
        // Jumps two widths right; e.g. width 20 at x -20.5 lands at 19.5.
        transform.position = (Vector2)transform.position + groundOffSet;

        // Same image than current background and repeat
        if (tag == "BackgroundLayer1")
        {
            // The counter is divided by twice the layer speed and truncated, so one sprite lasts
            // speed times 2 repositions; e.g. speed 2 with 5 sprites shows each sprite 4 times,
            // and the counter wraps to 0 after value 19 (19/4 = 4, the last sprite).
            GetComponent<SpriteRenderer>().sprite = background1List[(int)(spriteBgIndexInList[0] / (layerSpeed[0] * 2))];
            spriteBgIndexInList[0]++;
            if (spriteBgIndexInList[0] == nbSpriteMax * 2 * layerSpeed[0])
            {
                spriteBgIndexInList[0] = 0;
            }
        }
        else if (tag == "BackgroundLayer2")
        {
            GetComponent<SpriteRenderer>().sprite = background2List[(int)(spriteBgIndexInList[1] / (layerSpeed[1] * 2))];
            spriteBgIndexInList[1]++;
            if (spriteBgIndexInList[1] == nbSpriteMax * 2 * layerSpeed[1])
            {
                spriteBgIndexInList[1] = 0;
            }
        }
        else if (tag == "BackgroundLayer3")
        {
            GetComponent<SpriteRenderer>().sprite = background3List[(int)(spriteBgIndexInList[2] / (layerSpeed[2] * 2))];
            spriteBgIndexInList[2]++;
            if (spriteBgIndexInList[2] == nbSpriteMax * 2 * layerSpeed[2])
            {
                spriteBgIndexInList[2] = 0;
            }
        }
        else if (tag == "BackgroundLayer4")
        {
            GetComponent<SpriteRenderer>().sprite = background4List[(int)(spriteBgIndexInList[3] / (layerSpeed[3] * 2))];
            spriteBgIndexInList[3]++;
            if (spriteBgIndexInList[3] == nbSpriteMax * 2 * layerSpeed[3])
            {
                spriteBgIndexInList[3] = 0;
            }
        }
        else if (tag == "BackgroundLayer6")
        {
            GetComponent<SpriteRenderer>().sprite = background6List[(int)(spriteBgIndexInList[4] / (layerSpeed[4] * 2))];
            spriteBgIndexInList[4]++;
            if (spriteBgIndexInList[4] == nbSpriteMax * 2 * layerSpeed[4])
            {
                spriteBgIndexInList[4] = 0;
            }
        }
        else if (tag == "BackgroundLayer7")
        {
            GetComponent<SpriteRenderer>().sprite = background7List[(int)(spriteBgIndexInList[5] / (layerSpeed[5] * 2))];
            spriteBgIndexInList[5]++;
            if (spriteBgIndexInList[5] == nbSpriteMax * 2 * layerSpeed[5])
            {
                spriteBgIndexInList[5] = 0;
            }

            // The scrolling-over state steps on each layer-7 reposition: while it is below 1 and
            // the game is over, it goes to 1, showing the School children and disabling every
            // obstacle; on the next reposition it goes to 2.
            if (GameControl.instance.GetScrollingOver() >= 1)
            {
                GameControl.instance.SetScrollingOver(2);
            }
            else if (GameControl.instance.IsGameOver())
            {
                foreach (Transform child in transform)
                {
                    if (child.gameObject.tag == "School")
                    {
                        child.gameObject.SetActive(true);
                    }
                }
                GameControl.instance.SetScrollingOver(1);
                for (int i = 0; i < GameControl.instance.obstacleList.Length; i++)
                {
                    GameControl.instance.obstacleList[i].SetActive(false);
                }
            }
        }
        else if (tag == "Foreground")
        {
            bool mustUpdateScroll = false;
            // Float division then truncation: with NbOpByLevel 3, counter values 0 to 2 show
            // sprite 0 and 3 to 5 show sprite 1; the counter wraps to 0 once it reaches
            // nbSpriteMax times NbOpByLevel.
            GetComponent<SpriteRenderer>().sprite = foregroundList[(int)(spriteFgIndexInList / (float)GameControl.instance.NbOpByLevel)];
            spriteFgIndexInList++;

            if (spriteFgIndexInList >= nbSpriteMax * GameControl.instance.NbOpByLevel)
            {
                spriteFgIndexInList = 0;
            }

            for (int i = 0; i < childList.Length; i++)
            {
                if (childList[i].tag == "Obstacle")
                {
                    // Each obstacle is made kinematic and gravity-free while it is moved back to
                    // its stored offset and rotation; then physics is turned back on and the same
                    // pose is written a second time.
                    rgbdList[i].useGravity = false;
                    rgbdList[i].isKinematic = true;

                    childList[i].position = poslist[i] + transform.position;
                    childList[i].rotation = rotlist[i];

                    rgbdList[i].useGravity = true;
                    rgbdList[i].isKinematic = false;

                    childList[i].position = poslist[i] + transform.position;
                    childList[i].rotation = rotlist[i];

                    // The speed change runs once per reposition, on the first obstacle found, so a
                    // foreground with no obstacles never changes the scroll speed.
                    if (!mustUpdateScroll)
                    {
                        GameControl.instance.scrollSpeedBackground *= GameControl.instance.GetCoeffSpeed();
                        // The counter minus one is the value used for the sprite just shown, so
                        // while the level is within nbMaxLevel the speed returns to its initial
                        // value when a new foreground sprite starts, e.g. at 0, 3 and 6 with
                        // NbOpByLevel 3; otherwise it keeps compounding by the coefficient.
                        if ((spriteFgIndexInList-1) % GameControl.instance.NbOpByLevel == 0 && GameControl.instance.GetCurrentLevel() <= GameControl.instance.nbMaxLevel)
                        {
                            GameControl.instance.scrollSpeedBackground = GameControl.instance.GetInitScrollSpeed();
                        }
                        mustUpdateScroll = true;
                    }
                }
            }
        }
    }
}
