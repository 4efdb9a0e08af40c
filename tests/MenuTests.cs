/*
 * Tests that build the menu scene for a chosen character and level, advance the engine by one
 * frame, and then check the scene's skin sprite, sounds, animator triggers, text sorting,
 * background scaling and class parameters.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// The engine's state is static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class MenuTests
{
    /// <summary>
    /// Runs one frame after building, so that startup code has already run when a test makes its
    /// assertions.
    /// </summary>
    private static MenuScene Started(int perso, int level = 0)
    {
        MenuScene menu = MenuScene.Build(perso, level);
        Engine.RunFrame(Scenes.TimeStep);
        return menu;
    }

    [Fact]
    public void TheMenuImageShowsTheChosenSkinsSpriteOfTheSameName()
    {
        MenuScene menu = Started(1);
        // A second frame runs before checking, so the sprite must still hold the chosen skin after
        // a further update.
        Engine.RunFrame(Scenes.TimeStep);
        Assert.Equal("Fille", Scenes.SkinOf(menu.Character.sprite));
        Assert.Equal("run_0", menu.Character.sprite.name);
    }

    [Fact]
    public void ClicksPlayTheButtonAndTheGirlsShoutAndEnlargeTheEarth()
    {
        MenuScene menu = Started(1);
        menu.Sounds.PlayButtonSound();
        menu.Sounds.PlayButtonChoosePersoSound();
        menu.Earth.Enlarge();
        // Clips are recorded in the order they are played, so the button sound comes before the
        // shout.
        Assert.Equal(new[] { "button", "girl_shout" }, menu.Sounds.GetComponent<AudioSource>().played.Select(c => c.name));
        Assert.Equal(new[] { "Enlarge" }, menu.Earth.GetComponent<Animator>().triggers);
    }

    [Fact]
    public void SpriteTextTakesItsParentsLayerAndOrderAndIsEmptied()
    {
        MenuScene menu = Started(0);
        Renderer text = menu.TitleText.GetComponent<Renderer>();
        Assert.Equal(menu.Title.sortingLayerID, text.sortingLayerID);
        Assert.Equal(menu.Title.sortingOrder, text.sortingOrder);
        Assert.Equal("", menu.TitleText.text);
    }

    [Fact]
    public void RescaleSpriteStretchesTheSpriteToTheView()
    {
        MenuScene menu = Started(0);
        Vector3 size = menu.Background.sprite.bounds.size, scale = menu.Background.transform.localScale;
        // The expected width is a view height of 10 scaled by a 1920:1080 ratio, about 17.778
        // units, checked to 3 decimal places.
        Assert.Equal(10f / 1080 * 1920, size.x * scale.x, 3);
        Assert.Equal(10f, size.y * scale.y, 3);
    }

    [Fact]
    public void ClassInfoGivesTheChosenLevelsParameters()
    {
        // Level 3 selects the class named CM1.
        Started(0, 3);
        ClassInfo.ClassParameters cm1 = ClassInfo.instance.classParamsUsed;
        Assert.Equal(("CM1", 20, 50, 20, 50, 8, 10, 10, 30), (cm1.ClassName, cm1.AddMinRange, cm1.AddMaxRange, cm1.SubMinRange,
            cm1.SubMaxRange, cm1.MultMinRange, cm1.MultMaxRange, cm1.DivMinRange, cm1.DivMaxRange));
        Assert.True(cm1.bAddition && cm1.bSubstraction && cm1.bMultiplication && cm1.bDivision);

        ClassInfo.ClassParameters cp = ClassInfo.instance.GetClassParams(0);
        Assert.True(cp.bAddition);
        Assert.False(cp.bSubstraction || cp.bMultiplication || cp.bDivision);

        // Out-of-range indexes such as 9 and -1 fall back to YEAR1.
        ClassInfo.instance.SetNewClassParams(9);
        Assert.Same(ClassInfo.instance.YEAR1, ClassInfo.instance.classParamsUsed);
        Assert.Same(ClassInfo.instance.YEAR1, ClassInfo.instance.GetClassParams(-1));

        // Niveau4 from the language data becomes YEAR4's name only when UpdateClassNames runs.
        LanguageControl.instance.Niveau4 = "Cours moyen 1";
        ClassInfo.instance.UpdateClassNames();
        Assert.Equal("Cours moyen 1", ClassInfo.instance.YEAR4.ClassName);
    }
}
